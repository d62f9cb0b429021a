// Stand-in for UnityEngine.UI: the widgets hold their values; nothing is drawn.

namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    public string text { get; set; } = "";
    public TextAnchor alignment { get; set; }
}

public class Image : MonoBehaviour
{
    Sprite _override;
    public Sprite sprite { get; set; }
    public Sprite overrideSprite { get { return _override ?? sprite; } set { _override = value; } }

    public void SetNativeSize()
    {
        var s = overrideSprite;
        if (s != null) ((RectTransform)transform).sizeDelta = new Vector2(s.rect.width, s.rect.height);
    }
}

public class Selectable : MonoBehaviour
{
    public bool interactable { get; set; } = true;
    public Image image { get; set; }
}

public class Button : Selectable
{
    public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
}

public class Slider : Selectable
{
    float _value;
    /// <summary>
    /// The value is always clamped to 0..1; Unity clamps it to the slider's minValue and maxValue,
    /// which default to 0 and 1.
    /// </summary>
    public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
}

public class Scrollbar : Selectable
{
    float _value, _size = 0.2f;
    public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
    public float size { get { return _size; } set { _size = Mathf.Clamp01(value); } }
}

public class InputField : Selectable
{
    public string text { get; set; } = "";
}
