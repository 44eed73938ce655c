/*
 * At Start, takes the names on the object's UISprite, or else its UIImageButton, or else its
 * UIButton. Only the first of these found is handled. The names pass through adjustName and then
 * getFullName and are written back. Both steps return their input unchanged, so the names stay the
 * same, while the other steps (resizing and setting the shown sprite) still run.
 */
using UnityEngine;

public class LocalizationImages : MonoBehaviour {

    public bool _updateSize = true;

    void Start()
    {
        UISprite sprite = gameObject.GetComponent<UISprite>();
        if (sprite)
        {
            updateSprite(sprite, _updateSize);
            return;
        }

        UIImageButton imageButton = gameObject.GetComponent<UIImageButton>();
        if (imageButton)
        {
            updateImageButton(imageButton);
            return;
        }

        UIButton button = gameObject.GetComponent<UIButton>();
        if (button)
        {
            updateButton(button);
            return;
        }

    }

    public void updateSprite(UISprite sprite, bool updateSize = false)
    {
        if (!sprite)
        {
            return;
        }

        string spriteName = sprite.spriteName;
        string adjustedName = this.adjustName(spriteName);
        spriteName = this.getFullName(adjustedName);
        sprite.spriteName = spriteName;

        // Scale is saved and restored around MakePixelPerfect, so only the widget's size follows
        // the sprite, not the transform scale. Start passes _updateSize; other callers default to
        // no resize.
        Vector3 originScale = sprite.transform.localScale;
        if (updateSize)
        {
            sprite.MakePixelPerfect();
        }
        sprite.transform.localScale = originScale;
    }

    private void updateImageButton(UIImageButton imagebutton)
    {
        if (!imagebutton)
        {
            return;
        }

        string normal = imagebutton.normalSprite;
        string hover = imagebutton.hoverSprite;
        string pressed = imagebutton.pressedSprite;
        string disabled = imagebutton.disabledSprite;

        string adjustedNormal = this.adjustName(normal);
        string adjustedHover = this.adjustName(hover);
        string adjustedPressed = this.adjustName(pressed);
        string adjustedDisabled = this.adjustName(disabled);

        normal = this.getFullName(adjustedNormal);
        hover = this.getFullName(adjustedHover);
        pressed = this.getFullName(adjustedPressed);
        disabled = this.getFullName(adjustedDisabled);

        imagebutton.normalSprite = normal;
        imagebutton.hoverSprite = hover;
        imagebutton.pressedSprite = pressed;
        imagebutton.disabledSprite = disabled;

        // The visible target sprite is set to the rewritten name for the button's current state.
        if (imagebutton.isEnabled)
        {
            imagebutton.target.spriteName = imagebutton.normalSprite;
        }
        else
        {
            imagebutton.target.spriteName = imagebutton.disabledSprite;
        }
    }

    private void updateButton(UIButton button)
    {
        if (!button)
        {
            return;
        }

        // Only the normal sprite name is rewritten for a plain UIButton.
        string normal = button.normalSprite;
        string adjustedNormal = this.adjustName(normal);
        normal = this.getFullName(adjustedNormal);
        button.normalSprite = normal;
    }

    private string adjustName(string fullname)
    {
        return fullname;
    }

    private string getFullName(string name)
    {     
        return name;
    }
}
