// Stands in for Unity's UI: the values that the scripts set.
namespace UnityEngine.UI;

public class Image : Component { public float fillAmount = 1; }

public class Button : Component { public bool interactable = true; }

public class Text : Component { public string text = ""; }
