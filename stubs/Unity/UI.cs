// Stand-in for UnityEngine.UI: the widgets hold their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}

public class Text : Graphic
{
    public string text { get; set; } = "";
    public int fontSize { get; set; } = 14;
    public TextAnchor alignment { get; set; }
}

public class Image : Graphic
{
    Sprite _override;
    public Sprite sprite { get; set; }
    public Sprite overrideSprite { get { return _override ?? sprite; } set { _override = value; } }
    public float fillAmount { get; set; } = 1f;

    public void SetNativeSize()
    {
        var s = overrideSprite;
        if (s != null) ((RectTransform)transform).sizeDelta = new Vector2(s.rect.width, s.rect.height);
    }
}

public class Selectable : MonoBehaviour
{
    Image _image;
    public bool interactable { get; set; } = true;
    // Unity's editor points it at the Image on the same object.
    public Image image { get { return _image ?? GetComponent<Image>(); } set { _image = value; } }
}

public class Button : Selectable
{
    public class ButtonClickedEvent : Events.UnityEvent { }
    public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
}

public class Slider : Selectable
{
    float _value;
    public float minValue { get; set; }
    public float maxValue { get; set; } = 1f;
    public float value { get { return _value; } set { _value = Math.Clamp(value, minValue, maxValue); } }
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
