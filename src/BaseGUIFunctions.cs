/*
 * Maps widgets laid out on a fixed 1024 by 768 design canvas onto the real screen through Unity's
 * immediate-mode GUI. Positions are scaled uniformly by the smaller of the width and height ratios
 * and centered, so spare space on the longer axis becomes equal margins.
 * CalculateScreenScaleAspect caches the screen size, scale and center, and swaps in a font tier
 * when they change. Every CalcGuiRect call refreshes that cache first, so methods that go through
 * it need no separate setup. Most widgets look up a named source rect through GUIDataManager, open
 * a clipped group at the scaled design position, and draw a style shifted by that rect's x and y.
 * Buttons return true on a click, press widgets report held mouse or touch state, and toggles and
 * the slider return the new value for the caller to keep.
 */
using UnityEngine;
using System;
using AssemblyCSharp;

public class BaseGUIFunctions : MonoBehaviour
{
    /// <summary>
    /// Design canvas size in layout units. The Left, Top, width and height passed to the
    /// layout-based methods are measured against it, and aspect turns these units into pixels.
    /// </summary>
    public int initW = 1024;
    public int initH = 768;

    /// <summary>
    /// Screen size last seen by CalculateScreenScaleAspect. Because it starts at 0, the first call
    /// on any non-empty screen finds a change and computes aspect, CenterPoint and the fonts.
    /// </summary>
    public int ScWidth;
    public int ScHeight;
    /// <summary>
    /// Pixels per layout unit: the smaller of ScWidth / initW and ScHeight / initH, so the whole
    /// canvas fits on screen. It stays 0 until the first recomputation.
    /// </summary>
    public float aspect;
    /// <summary>
    /// Screen center in pixels. CalcGuiRect places items relative to it, which centers the scaled
    /// canvas.
    /// </summary>
    public Vector2 CenterPoint;

    /// <summary>
    /// Each array holds one font per size tier and is indexed by the tier that ConfigureFontSkins
    /// picks from ScHeight. It needs an entry at every index that tier can reach, up to 3.
    /// </summary>
    public Font[] GUIFont_10;
    public Font[] GUIFont_20;
    public Font[] GUIFont_30;
    public Font[] GUIFont_40;

    /// <summary>
    /// Skins passed to the text methods as textFont. ConfigureFontSkins rewrites their fonts in
    /// place, so every caller holding these skins sees the new size.
    /// </summary>
    public GUISkin FontSkin_10;
    public GUISkin FontSkin_20;
    public GUISkin FontSkin_30;
    public GUISkin FontSkin_40;

    public AudioSource ButtonSound;
    /// <summary>
    /// Latch shared by all three toggle methods. It is set when a press flips a toggle and cleared
    /// on a later call that sees no press-begin. This makes one click flip a toggle only once, even
    /// though OnGUI runs several times in the frame the press starts.
    /// </summary>
    bool IsToggleMouseDown = false;

    /// <summary>
    /// Inite Skin by Font
    /// </summary>
    public void ConfigureFontSkins()
    {
        // Tier from screen height: below 480 gives 0, 480 to 599 gives 1, 600 to 1023 gives 2, and
        // 1024 or more gives 3. For example, a 768-pixel-high screen gets 2. The checks run in
        // rising order, so the last true one wins.
        int FontType = 0;
        if (ScHeight >= 480 && ScHeight < 600)
        {
            FontType = 1;
        }

        if (ScHeight >= 600)
        {
            FontType = 2;
        }

        if (ScHeight >= 1024)
        {
            FontType = 3;
        }

        // The chained assignment puts the same font on the skin and on its label style, because
        // the text methods draw through the skin's Label style.
        FontSkin_10.label.font = FontSkin_10.font = GUIFont_10[FontType];
        FontSkin_20.label.font = FontSkin_20.font = GUIFont_20[FontType];
        FontSkin_30.label.font = FontSkin_30.font = GUIFont_30[FontType];
        FontSkin_40.label.font = FontSkin_40.font = GUIFont_40[FontType];
    }

    /// <summary>
    /// Calculates the screen scale for GUI widgets.
    /// </summary>
    public void CalculateScreenScaleAspect()
    {
        // The aspect is recomputed only when the screen size changes, and the fonts are reloaded
        // only when the aspect or the height they are picked by changes, so calling this every
        // frame costs little.
        float lastAspect = aspect;
        int lastHeight = ScHeight;

        if (ScWidth != Screen.width || ScHeight != Screen.height)
        {
            ScWidth = Screen.width;
            ScHeight = Screen.height;        
            // Integer division drops the half pixel on odd sizes; a width of 1023 gives a center x
            // of 511.
            CenterPoint = new Vector2 (ScWidth / 2, ScHeight / 2);
            // On a 1920 by 1080 screen the width ratio is 1.875 and the height ratio 1.40625.
            // Aspect becomes 1.40625, so the canvas is 1440 by 1080 pixels with 240-pixel margins
            // on the left and right.
            aspect = (float)ScWidth / initW;

            if ((float)ScHeight / initH < aspect)
                aspect = (float)ScHeight / initH;
        }
        if (lastAspect != aspect || lastHeight != ScHeight)
        {
            ConfigureFontSkins();
        }
    }
    /// <summary>
    /// Calculates the center offset.
    /// </summary>
    /// <returns>
    /// The center offset.
    /// </returns>
    /// <param name='left'>
    /// Left.
    /// </param>
    /// <param name='top'>
    /// Top.
    /// </param>
    public Vector2 CalcCenterOffset (int left, int top)
    {
        // Distance from the item's top-left corner to the canvas center in layout units, scaled to
        // pixels. With left 0, top 0 and aspect 1.40625 it is (720, 540).
        float x = initW / 2.0f - left;
        float y = initH / 2.0f - top;
        return new Vector2(aspect * x, aspect * y);
    }
		
    /// <summary>
    /// Calculates the map rect.
    /// </summary>
    /// <returns>
    /// The map rect.
    /// </returns>
    /// <param name='left'>
    /// Left.
    /// </param>
    /// <param name='top'>
    /// Top.
    /// </param>
    public Rect CalcMapRect (int left, int top)
    {
        // The negative position shifts an image 1024 layout units square so that its point (left,
        // top) lands at the enclosing group's origin. The group then clips the image to the item's
        // size, so only that region shows.
        return new Rect (-aspect * left, -aspect * top, aspect * 1024f, aspect * 1024f);
    }
		
    /// <summary>
    /// Calculates the map rect.
    /// </summary>
    /// <returns>
    /// The map rect.
    /// </returns>
    /// <param name='left'>
    /// Left.
    /// </param>
    /// <param name='top'>
    /// Top.
    /// </param>
    /// <param name='zoom'>
    /// Zoom.
    /// </param>
    public Rect CalcMapRect (int left, int top, float zoom)
    {
        // Position and size are scaled alike, so the whole image and its offset grow by zoom
        // around the group's origin.
        Rect rect = CalcMapRect (left, top);
        rect.x = rect.x * zoom;
        rect.y = rect.y * zoom;
        rect.width = rect.width * zoom;
        rect.height = rect.height * zoom;
        return rect;
    }

    /// <summary>
    /// Calculates the map rect.
    /// </summary>
    /// <returns>
    /// The map rect.
    /// </returns>
    /// <param name='left'>
    /// Left.
    /// </param>
    /// <param name='top'>
    /// Top.
    /// </param>
    /// <param name='width'>
    /// Width.
    /// </param>
    /// <param name='height'>
    /// Height.
    /// </param>
    public Rect CalcMapRect (int left, int top, int width, int height)
    {
        // Same shift as the square overload, but the drawn image is width by height layout units
        // instead of 1024 square.
        return new Rect (-aspect * left, -aspect * top, aspect * width, aspect * height);
    }
		
		
    /// <summary>
    /// Calculates the GUI rect.
    /// </summary>
    /// <returns>
    /// The GUI rect.
    /// </returns>
    /// <param name='itemRect'>
    /// Item rect.
    /// </param>
    public Rect CalcGuiRect (Rect itemRect)
    {
        // The cached scale is refreshed first, so the rect is computed against the current screen,
        // including on the very first call.
        CalculateScreenScaleAspect ();
        Vector2 offset = CalcCenterOffset ((int)(itemRect.x), (int)(itemRect.y));
        // Screen center minus the pixel offset gives the top-left corner in pixels; width and
        // height are only scaled. In the 1920 by 1080 example, an item at (0, 0) lands at (240,
        // 0), the left edge of the centered canvas.
        return new Rect (CenterPoint.x - offset.x, CenterPoint.y - offset.y, aspect * itemRect.width, aspect * itemRect.height);
    }
		
    /// <summary>
    /// Zoom scales only the size, so the rect grows right and down from its unzoomed top-left
    /// corner.
    /// </summary>
    public Rect CalcGuiRect (Rect itemRect, float zoom)
    {
        Rect rect = CalcGuiRect (itemRect);
        rect.width = rect.width * zoom;
        rect.height = rect.height * zoom;
        return rect;
    }

    /// <summary>
    /// Same mapping as the Rect overload, taking integers directly instead of truncating x and y.
    /// </summary>
    public Rect CalcGuiRect (int left, int top, int width, int height)
    {
        CalculateScreenScaleAspect ();
        Vector2 offset = CalcCenterOffset (left, top);
        return new Rect (CenterPoint.x - offset.x, CenterPoint.y - offset.y, aspect * width, aspect * height);
    }		

    /// <summary>
    /// Shows the GUIBG label.
    /// </summary>
    /// <param name='name'>
    /// Name.
    /// </param>
    /// <param name='style'>
    /// Style.
    /// </param>
    /// <param name='Left'>
    /// Left.
    /// </param>
    /// <param name='Top'>
    /// Top.
    /// </param>
    public void ShowGUIBGLabel (string name, GUIStyle style, int Left, int Top)
    {
        // The rect uses the long side as its width and the short side as its height, so the
        // texture is drawn landscape-sized even on a portrait screen. Left and Top are screen
        // pixels here, and no aspect scaling is applied.
        int longSide = ScWidth <= ScHeight ? ScHeight : ScWidth;
        int shortSide = ScWidth <= ScHeight ? ScWidth : ScHeight;

        GUI.DrawTexture (new Rect (Left, Top, longSide, shortSide), style.active.background);
    }		
		
    /// <summary>
    /// Shows the GUI label.
    /// </summary>
    /// <param name='name'>
    /// Name.
    /// </param>
    /// <param name='style'>
    /// Style.
    /// </param>
    /// <param name='Left'>
    /// Left.
    /// </param>
    /// <param name='Top'>
    /// Top.
    /// </param>
    public void ShowGUILabel (string name, GUIStyle style, int Left, int Top)
    {
        // The named item's width and height size the group in layout units, and its x and y pick
        // which region of the style's image shows inside.
        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        GUI.BeginGroup ( CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height)));
        GUI.Label (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, style);
        GUI.EndGroup ();
    }

    public void ShowGUIRotateBG (GUIStyle style, int Left, int Top, float angle)
    {
        // The texture's own pixel size is used as its size in layout units, so it scales with
        // aspect like the other widgets.
        Rect itemRect = new Rect(0, 0, style.active.background.width, style.active.background.height);
        Rect guiRect = CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height));
        Matrix4x4 oldMatrix = GUI.matrix;

        // RotateAroundPivot changes GUI.matrix for all later GUI drawing. Restoring the saved
        // matrix after the draw keeps the rotation on this texture alone.
        GUIUtility.RotateAroundPivot(angle, new Vector2(guiRect.center.x, guiRect.center.y));

        GUI.DrawTexture(guiRect, style.active.background);

        GUI.matrix = oldMatrix;
    }

    public void ShowGUIOpacityBG (GUIStyle style, int Left, int Top, float opacity)
    {
        // The texture is drawn at its pixel size in layout units and tinted white with the given
        // alpha: 0 is invisible and 1 fully opaque.
        Rect itemRect = new Rect(0, 0, style.active.background.width, style.active.background.height);
        Rect guiRect = CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height));
        Matrix4x4 oldMatrix = GUI.matrix;

        Color oldColor = GUI.color;

        GUI.color = new Color(1.0f, 1.0f, 1.0f, opacity);

        GUI.DrawTexture(guiRect, style.active.background);

        // Restoring the tint keeps later widgets from being faded.
        GUI.color = oldColor;

        GUI.matrix = oldMatrix;
    }		
		
    /// <summary>
    /// Shows the GUI label.
    /// </summary>
    /// <param name='name'>
    /// Name.
    /// </param>
    /// <param name='style'>
    /// Style.
    /// </param>
    /// <param name='Left'>
    /// Left.
    /// </param>
    /// <param name='Top'>
    /// Top.
    /// </param>
    public void ShowGUILabel (string name, GUIStyle style, int Left, int Top, float zoom)
    {
        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        // The group's size grows by zoom from its unzoomed top-left corner. The image and its
        // offset are zoomed by the same factor, so the visible region matches the zoomed item.
        GUI.BeginGroup ( CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height), zoom));
        GUI.Label (CalcMapRect ((int)itemRect.x, (int)itemRect.y, zoom), string.Empty, style);
        GUI.EndGroup ();
    }
		
    /// <summary>
    /// Shows the GUI text.
    /// </summary>
    /// <param name='Left'>
    /// Left.
    /// </param>
    /// <param name='Top'>
    /// Top.
    /// </param>
    /// <param name='width'>
    /// Width.
    /// </param>
    /// <param name='height'>
    /// Height.
    /// </param>
    /// <param name='text'>
    /// Text.
    /// </param>
    /// <param name='textColor'>
    /// Text color.
    /// </param>
    public void ShowGUIText (int Left, int Top, int width, int height, string text, GUISkin textFont, Color32 textColor)
    {
        // The group is the scaled item rect, so the label at (0, 0) with the scaled size fills it
        // exactly.
        GUI.BeginGroup (CalcGuiRect (new Rect (Left, Top, width, height)));
        // Setting GUI.skin and then editing its Label style changes the shared skin. Color and
        // alignment stay set for later labels drawn with this skin until another call changes
        // them.
        GUI.skin = textFont;
        GUIStyle lableStyle = GUI.skin.GetStyle ("Label");
        lableStyle.normal.textColor = textColor;
        lableStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label (new Rect (0, 0, width * aspect, height * aspect), text);
        GUI.EndGroup ();
    }

    public void ShowGUITextNoGrp (int Left, int Top, int width, int height, string text, GUISkin textFont, Color32 textColor)
    {
        GUI.skin = textFont;
        GUIStyle lableStyle = GUI.skin.GetStyle ("Label");
        lableStyle.normal.textColor = textColor;
        lableStyle.alignment = TextAnchor.MiddleCenter;
        // With no group and no CalcGuiRect, the position is only scaled, not offset by the canvas
        // margin, so it is relative to the screen's or the enclosing group's top-left. Left 100 at
        // aspect 1.40625 gives x 140.6, where CalcGuiRect would give 380.6.
        GUI.Label (new Rect (Left* aspect, Top* aspect, width * aspect, height * aspect), text);
    }

    public void ShowGUITextNoGrp (int Left, int Top, int width, int height, string text, GUISkin textFont, Color32 textColor, TextAnchor anchor)
    {
        GUI.skin = textFont;
        GUIStyle lableStyle = GUI.skin.GetStyle ("Label");
        lableStyle.normal.textColor = textColor;
        // The caller picks the alignment here, and it also stays on the shared style.
        lableStyle.alignment = anchor;
        GUI.Label (new Rect (Left* aspect, Top* aspect, width * aspect, height * aspect), text);
    }

    public void ShowGUIText (int Left, int Top, int width, int height, string text, GUISkin textFont, Color32 textColor, TextAnchor anchor)
    {
        GUI.BeginGroup( CalcGuiRect (new Rect (Left, Top, width, height)) );
        GUI.skin = textFont;
        GUIStyle lableStyle = GUI.skin.GetStyle ("Label");
        lableStyle.normal.textColor = textColor;
        lableStyle.alignment = anchor;
        // Overflow lets text run past the label rect instead of being cut, though the group still
        // clips at its own bounds. This setting persists on the skin's Label style.
        lableStyle.clipping = TextClipping.Overflow;
        GUI.Label (new Rect (0, 0, width * aspect, height * aspect), text);
        GUI.EndGroup ();
    }		

    public void ShowGUITextLabel (string name, GUIStyle style, int Left, int Top, string text, GUISkin textFont, Color32 textColor, int fixedHeight)
    {
        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        GUI.BeginGroup ( CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height)));
        // The background image is drawn first and the text second in the same group, so the text
        // is centered over the item.
        GUI.Label (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, style);
        GUI.skin = textFont;
        GUIStyle labelStyle = GUI.skin.GetStyle ("Label");
        labelStyle.normal.textColor = textColor;
        labelStyle.alignment = TextAnchor.MiddleCenter;
        // fixedHeight is given in layout units and scaled here. It stays on the shared Label
        // style, which is why the overload without it resets it to 0.
        labelStyle.fixedHeight = fixedHeight * aspect;
        GUI.Label (new Rect (0, 0, itemRect.width * aspect, itemRect.height * aspect), text);
        GUI.EndGroup ();
    }
		
    public void ShowGUITextLabel (string name, GUIStyle style, int Left, int Top, string text, GUISkin textFont, Color32 textColor)
    {
        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        GUI.BeginGroup ( CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height)));
        GUI.Label (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, style);
        GUI.skin = textFont;
        GUIStyle labelStyle = GUI.skin.GetStyle ("Label");
        labelStyle.normal.textColor = textColor;
        labelStyle.alignment = TextAnchor.MiddleCenter;
        // A value of 0 turns fixed height off, clearing any value left by the fixedHeight
        // overload.
        labelStyle.fixedHeight = 0;
        GUI.Label (new Rect (0, 0, itemRect.width * aspect, itemRect.height * aspect), text);
        GUI.EndGroup ();
    }

    public bool ShowGUITextButton (string name, GUIStyle style, int Left, int Top, string text, GUISkin textFont, Color32 textColor)
    {
        bool isPush = false;

        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        GUI.BeginGroup ( CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height)));
        // GUI.Button returns true only on the call that completes a click, and only then is the
        // sound played and true returned. The text label is drawn afterwards so it sits on top.
        if (GUI.Button (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, style))
        {
            ButtonSound.PlayOneShot (ButtonSound.clip);
            isPush = true;
        }
        GUI.skin = textFont;
        GUIStyle labelStyle = GUI.skin.GetStyle ("Label");
        labelStyle.normal.textColor = textColor;
        labelStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label (new Rect (0, 0, itemRect.width * aspect, itemRect.height * aspect), text);
        GUI.EndGroup ();

        return isPush;
    }

    public bool ShowGUIButtonLabel (string name, GUIStyle style, int Left, int Top, string labelText, int offsetX, int offsetY, int width, int height, GUISkin textFont, Color32 textColor, TextAnchor alignment = TextAnchor.MiddleCenter)
    {
        bool isPush = false;

        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        GUI.BeginGroup ( CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height)));
        // The button image covers the whole item. The label is placed separately by offsetX,
        // offsetY, width and height, in layout units relative to the item's top-left corner.
        if (GUI.Button (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, style))
        {
            ButtonSound.PlayOneShot (ButtonSound.clip);
            isPush = true;
        }

        GUI.skin = textFont;
        GUIStyle labelStyle = GUI.skin.GetStyle ("Label");
        labelStyle.normal.textColor = textColor;
        labelStyle.alignment = alignment;
        labelStyle.clipping = TextClipping.Overflow;
        GUI.Label (new Rect (offsetX * aspect, offsetY * aspect, width * aspect, height * aspect), labelText);
        GUI.EndGroup ();

        return isPush;
    }		
		
    /// <summary>
    /// Shows the GUI button.
    /// </summary>
    /// <returns>
    /// The GUI button.
    /// </returns>
    /// <param name='style'>
    /// Style.
    /// </param>
    /// <param name='Left'>
    /// Left.
    /// </param>
    /// <param name='Top'>
    /// Top.
    /// </param>
    public bool ShowGUIButton (string name, GUIStyle style,
	                           int Left, int Top, bool onlyDraw = false)
    {
        bool isPush = false;

        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        GUI.BeginGroup ( CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height)));
        // With onlyDraw, the same image is drawn as a Box, which takes no clicks, so the method
        // returns false.
        if (onlyDraw)
        {
            GUI.Box (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, style);
        } else
        {
            if (GUI.Button (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, style))
            {
                ButtonSound.PlayOneShot (ButtonSound.clip);
                isPush = true;
            }
        }
        GUI.EndGroup ();

        return isPush;
    }

    public bool ShowGUIButtonSimple (string name, GUIStyle style,
	                                 int Left, int Top, bool onlyDraw = false)
    {
        bool isPush = false;

        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        GUI.BeginGroup ( CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height)));

        if (onlyDraw)
        {
            // Unlike ShowGUIButton, the image is drawn at the item's own size instead of a 1024
            // square.
            GUI.Box (CalcMapRect ((int)itemRect.x, (int)itemRect.y, (int)itemRect.width, (int)itemRect.height), string.Empty, style);
        } else
        {
            if (GUI.Button (CalcMapRect ((int)itemRect.x, (int)itemRect.y, (int)itemRect.width, (int)itemRect.height), string.Empty, style))
            {
                ButtonSound.PlayOneShot (ButtonSound.clip);
                isPush = true;
            }
        }
        GUI.EndGroup ();

        return isPush;
    }
		
    /// <summary>
    /// Shows the GUI action press button.
    /// </summary>
    /// <returns>
    /// The GUI action press button.
    /// </returns>
    /// <param name='style'>
    /// Style.
    /// </param>
    /// <param name='styleDown'>
    /// Style down.
    /// </param>
    /// <param name='Left'>
    /// Left.
    /// </param>
    /// <param name='Top'>
    /// Top.
    /// </param>
    /// <param name='sensityX'>
    /// Sensity x.
    /// </param>
    /// <param name='sensityY'>
    /// Sensity y.
    /// </param>
    public bool ShowGUIActionPressButton (string name, GUIStyle style, GUIStyle styleDown,
                                          int Left, int Top, int sensityX, int sensityY)
    {
        bool isPush = false;

        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        // The hit rect is widened by sensityX and sensityY layout units in total, half on each
        // side. With integer halving, a sensityX of 21 shifts Left by 10 and adds 21 to the width.
        Rect checkRect = CalcGuiRect (new Rect (Left - sensityX / 2, Top - sensityY / 2, itemRect.width + sensityX, itemRect.height + sensityY));
        Vector2 pos = new Vector2 (0, Screen.height);
        foreach (Touch touch in Input.touches)
        {
            // Touch positions count up from the bottom of the screen. Subtracting from (0,
            // Screen.height) and taking absolute values gives (x, Screen.height - y) in top-down
            // GUI pixels; a touch at (300, 100) on a 1080-high screen becomes (300, 980).
            Vector2 thePos = pos - touch.position;
            Vector2 thePosAbs = new Vector2 (Math.Abs (thePos.x), Math.Abs (thePos.y));
            // One touch inside is enough, and true comes back on every call while a finger stays
            // on the button, not once per tap.
            if (checkRect.Contains (thePosAbs))
            {
                isPush = true;
                break;
            }
        }

        GUI.BeginGroup ( CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height)));
        // Only the style depends on the press; the Label draw itself takes no input.
        if (isPush)
        {
            GUI.Label (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, styleDown);
        } else
        {
            GUI.Label (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, style);
        }
        GUI.EndGroup ();

        return isPush;
    }

    public bool ShowWideGUIActionPressButton (string name, GUIStyle style, GUIStyle styleDown,
	                                          int Left, int Top, int sensityX, int sensityY)
    {
        bool isPush = false;

        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        // Unlike ShowGUIActionPressButton, Left and Top are screen pixels with no canvas offset,
        // and the sensitivity margins are pixels too. Only the item size is scaled by aspect.
        Rect checkRect = new Rect (Left - sensityX / 2, Top - sensityY / 2, itemRect.width * aspect + sensityX, itemRect.height * aspect + sensityY);
        Vector2 pos = new Vector2 (0, Screen.height);
        foreach (Touch touch in Input.touches)
        {
            Vector2 thePos = pos - touch.position;
            Vector2 thePosAbs = new Vector2 (Math.Abs (thePos.x), Math.Abs (thePos.y));
            if (checkRect.Contains (thePosAbs))
            {
                isPush = true;
                break;
            }
        }

        // The group uses the same unoffset pixel position, so the drawing and the hit test line
        // up.
        GUI.BeginGroup ( new Rect (Left, Top, itemRect.width * aspect, itemRect.height * aspect));
        if (isPush)
        {
            GUI.Label (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, styleDown);
        } else
        {
            GUI.Label (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, style);
        }
        GUI.EndGroup ();

        return isPush;
    }
		
    /// <summary>
    /// Shows the GUI press button.
    /// </summary>
    /// <returns>
    /// The GUI press button.
    /// </returns>
    /// <param name='style'>
    /// Style.
    /// </param>
    /// <param name='Left'>
    /// Left.
    /// </param>
    /// <param name='Top'>
    /// Top.
    /// </param>
    public bool ShowGUIPressButton (string name, GUIStyle style, int Left, int Top)
    {
        bool isPush = false;

        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        // The same rect serves as both hit test and group, so the pressed area matches what is
        // drawn.
        Rect checkRect = CalcGuiRect(new Rect (Left, Top, itemRect.width, itemRect.height));
        if (Input.GetMouseButton (0))
        {
            // Held state: this is true on every call while the left mouse button is down over the
            // button, judged by the current event's mouse position.
            isPush = checkRect.Contains (Event.current.mousePosition);
        }

        GUI.BeginGroup (checkRect);
        // The button is drawn only for its look; its click result is not used.
        GUI.Button (CalcMapRect ((int)itemRect.x, (int)itemRect.y), string.Empty, style);
        GUI.EndGroup ();

        return isPush;
    }
		
    /// <summary>
    /// Shows the GUI text button.
    /// </summary>
    /// <returns>
    /// The GUI text button.
    /// </returns>
    /// <param name='text'>
    /// Text.
    /// </param>
    /// <param name='textFont'>
    /// Text font.
    /// </param>
    /// <param name='textColor'>
    /// Text color.
    /// </param>
    /// <param name='pushColor'>
    /// Push color.
    /// </param>
    /// <param name='style'>
    /// Style.
    /// </param>
    /// <param name='itemRect'>
    /// Item rect.
    /// </param>
    public bool ShowTextButton (string text, GUISkin textFont, Color32 textColor, Color32 pushColor, GUIStyle style, Rect itemRect)
    {
        bool isPush = false;
        bool isPressed = false;

        // isPressed is true while the left button is held over the item. The text therefore takes
        // pushColor during the press as well as on the call that completes the click.
        if (Input.GetMouseButton (0) && CalcGuiRect (itemRect).Contains (Event.current.mousePosition))
        {
            isPressed = true;
            mLastMousePos = Event.current.mousePosition;
        }

        GUI.BeginGroup (CalcGuiRect (new Rect (itemRect.x, itemRect.y, itemRect.width, itemRect.height)));
        // The image offset is a fixed point of the style's image rather than a named item's
        // position.
        if (GUI.Button (CalcMapRect (550, 975), string.Empty, style))
        {
            ButtonSound.PlayOneShot (ButtonSound.clip);
            isPush = true;
        }
        GUI.skin = textFont;
        GUIStyle lableStyle = GUI.skin.GetStyle ("Label");
        lableStyle.normal.textColor = ((!isPressed && !isPush) ? textColor : pushColor);
        lableStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label (new Rect (0, 0, itemRect.width * aspect, itemRect.height * aspect), text);
        GUI.EndGroup ();

        return isPush;
    }

    public bool ShowTouchTextButton (string text, GUISkin textFont, Color32 textColor, Color32 pushColor, GUIStyle style, Rect itemRect)
    {
        bool isPush = false;
        bool isPressed = false;

        // Touch-only variant: no button image is drawn and no sound is played. The text switches
        // to pushColor while any touch is inside, using the same bottom-up to top-down conversion
        // as ShowGUIActionPressButton.
        Rect checkRect = CalcGuiRect (new Rect (itemRect.x, itemRect.y, itemRect.width, itemRect.height));
        Vector2 pos = new Vector2 (0, Screen.height);
        foreach (Touch touch in Input.touches)
        {
            Vector2 thePos = pos - touch.position;
            Vector2 thePosAbs = new Vector2 (Math.Abs (thePos.x), Math.Abs (thePos.y));
            if (checkRect.Contains (thePosAbs))
            {
                isPush = true;
                break;
            }
        }

        GUI.BeginGroup (checkRect);
        GUI.skin = textFont;
        GUIStyle lableStyle = GUI.skin.GetStyle ("Label");
        lableStyle.normal.textColor = ((!isPressed && !isPush) ? textColor : pushColor);
        lableStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label (new Rect (0, 0, itemRect.width * aspect, itemRect.height * aspect), text);
        GUI.EndGroup ();

        return isPush;
    }
		
    /// <summary>
    /// Last mouse position seen during a slider drag, so each frame applies only the movement since
    /// the previous one. One field serves every slider drawn by this component, and ShowTextButton
    /// also writes it while pressed.
    /// </summary>
    private Vector2 mLastMousePos { get; set; }

    /// <summary>
    /// Shows the GUI slider.
    /// </summary>
    /// <returns>
    /// The GUI slider.
    /// </returns>
    /// <param name='sliderValue'>
    /// Slider value.
    /// </param>
    /// <param name='IsSliderSet'>
    /// Whether the slider button is being dragged.
    /// </param>
    /// <param name='sliderBgName'>
    /// Slider background name.
    /// </param>
    /// <param name='SliderBtnName'>
    /// Slider button name.
    /// </param>
    /// <param name='style'>
    /// Style.
    /// </param>
    /// <param name='CenterLeft'>
    /// Center left.
    /// </param>
    /// <param name='CenterTop'>
    /// Center top.
    /// </param>
    public float ShowGUISlider (float sliderValue, ref bool IsSliderSet,
	                            string sliderBgName, string SliderBtnName, GUIStyle style,
	                            int CenterLeft, int CenterTop)
    {
        // The value runs from 0 to 100. With no drag in progress, it comes back unchanged.
        float toSetSliderValue = sliderValue;

        // draw the slider bg
        Rect sliderBgRect = GUIDataManager.GetSrGuiItemRect (sliderBgName);
        int left = CenterLeft;
        // The background's left edge sits at CenterLeft, and the background is centered vertically
        // on CenterTop.
        int top = CenterTop - (int)(sliderBgRect.height / 2.0f);
        GUI.BeginGroup ( CalcGuiRect (new Rect (left, top, sliderBgRect.width, sliderBgRect.height)));
        GUI.Label (CalcMapRect ((int)sliderBgRect.x, (int)sliderBgRect.y), string.Empty, style);
        GUI.EndGroup ();

        // draw the slider btn
        Rect sliderBtnRect = GUIDataManager.GetSrGuiItemRect (SliderBtnName);
        // The button's travel is the background width minus the button width, split into 100
        // steps. A 400-wide background with a 40-wide button at value 25 puts the button 90 layout
        // units from the left.
        float offsetLeft = (float)((sliderBgRect.width - sliderBtnRect.width) / 100.0 * sliderValue);
        Rect btnLayoutRect = sliderBgRect;
        btnLayoutRect.x = CenterLeft + offsetLeft;
        btnLayoutRect.y = CenterTop - sliderBtnRect.height / 2.0f;
        btnLayoutRect.width = sliderBtnRect.width;
        btnLayoutRect.height = sliderBtnRect.height;
        Rect sliderBtnGuiRect = CalcGuiRect (btnLayoutRect);

        // A drag starts when the button is pressed over the knob. IsSliderSet is held by the
        // caller across frames and keeps the drag going even after the pointer leaves the knob.
        if (Input.GetMouseButton (0))
        {
            Vector2 mousePos = GUIUtility.ScreenToGUIPoint (Event.current.mousePosition);
            if (!IsSliderSet && (sliderBtnGuiRect.Contains (mousePos)))
            {
                IsSliderSet = true;
                mLastMousePos = Event.current.mousePosition;
            } else
            {
                if (IsSliderSet)
                {
                    Vector2 endPos = Event.current.mousePosition;
                    // Each frame adds only the mouse movement since the previous frame, scaled back
                    // to layout units. The result is clamped to 0 to 100, so dragging past either end
                    // stops at that end.
                    float offsetX = (endPos.x - mLastMousePos.x) / aspect;
                    float chgLeft = offsetLeft + offsetX;
                    // Continuing the example at aspect 1.40625, a 28.125-pixel move is 20 units,
                    // so chgLeft is 110 and the value is 110 / 3.6, about 30.6.
                    toSetSliderValue = chgLeft / (float)((sliderBgRect.width - sliderBtnRect.width) / 100.0);
                    if (toSetSliderValue < 0)
                        toSetSliderValue = 0;
                    if (toSetSliderValue > 100)
                        toSetSliderValue = 100;
                    mLastMousePos = Event.current.mousePosition;
                }
            }
        } else if (IsSliderSet && Input.GetMouseButtonUp (0))
        {
            // The drag ends only on the frame the left button is released.
            IsSliderSet = false;
        }
        GUI.BeginGroup (sliderBtnGuiRect);
        // The knob is a real button, so a click on it plays the sound, but its result does not
        // change the value.
        if (GUI.Button (CalcMapRect ((int)sliderBtnRect.x, (int)sliderBtnRect.y), string.Empty, style))
        {
            ButtonSound.PlayOneShot (ButtonSound.clip);
        }
        GUI.EndGroup ();

        return toSetSliderValue;
    }

    public bool ShowTogleButton (bool IsTogle, string TogleOnName, string ToggleOfName, GUIStyle style, int Left, int Top, int width, int height, string text, GUISkin textFont, Color32 textColor, int textPadding)
    {
        Rect btnLabelRect;
        if (IsTogle)
        {
            // The on or off image is chosen from the state passed in, before any flip below, so a
            // new look shows from the next call.
            btnLabelRect = GUIDataManager.GetSrGuiItemRect (TogleOnName);
        } else
        {
            btnLabelRect = GUIDataManager.GetSrGuiItemRect (ToggleOfName);
        }
        Rect checkRect = CalcGuiRect (new Rect (Left, Top, btnLabelRect.width, btnLabelRect.height));
        // Only the call where a press begins can flip the state, and only while the latch is
        // clear. The caller must store the returned value and pass it back next time, or the
        // toggle will not stick.
        if (Input.GetMouseButtonDown (0) && !IsToggleMouseDown)
        {
            Vector2 mousePos = GUIUtility.ScreenToGUIPoint (Event.current.mousePosition);
            if (checkRect.Contains (mousePos))
            {
                IsToggleMouseDown = true;
                ButtonSound.PlayOneShot (ButtonSound.clip);
                IsTogle = !IsTogle;
            }
        } else if (!Input.GetMouseButtonDown (0) && IsToggleMouseDown)
        {
            IsToggleMouseDown = false;
        }
        GUI.BeginGroup (checkRect);
        GUI.Label (CalcMapRect ((int)btnLabelRect.x, (int)btnLabelRect.y), string.Empty, style);
        GUI.EndGroup ();

        // The text is left-aligned in a width by height box, starting textPadding layout units to
        // the right of Left.
        GUI.BeginGroup (CalcGuiRect (new Rect (Left + textPadding, Top, width, height)));
        GUI.skin = textFont;
        GUIStyle lableStyle = GUI.skin.GetStyle ("Label");
        lableStyle.normal.textColor = textColor;
        lableStyle.alignment = TextAnchor.MiddleLeft;
        GUI.Label (new Rect (0, 0, width * aspect, height * aspect), text);
        GUI.EndGroup ();

        return IsTogle;
    }

    public bool ShowTogleButton (bool IsTogle, string TogleOnName, string ToggleOfName, GUIStyle style, int Left, int Top)
    {
        // Same toggle logic as the overload above, without the text label.
        Rect btnLabelRect;
        if (IsTogle)
        {
            btnLabelRect = GUIDataManager.GetSrGuiItemRect (TogleOnName);
        } else
        {
            btnLabelRect = GUIDataManager.GetSrGuiItemRect (ToggleOfName);
        }
        Rect checkRect = CalcGuiRect (new Rect (Left, Top, btnLabelRect.width, btnLabelRect.height));
        if (Input.GetMouseButtonDown (0) && !IsToggleMouseDown)
        {
            Vector2 mousePos = GUIUtility.ScreenToGUIPoint (Event.current.mousePosition);
            if (checkRect.Contains (mousePos))
            {
                IsToggleMouseDown = true;
                ButtonSound.PlayOneShot (ButtonSound.clip);
                IsTogle = !IsTogle;
            }
        } else if (!Input.GetMouseButtonDown (0) && IsToggleMouseDown)
        {
            IsToggleMouseDown = false;
        }
        GUI.BeginGroup (checkRect);
        GUI.Label (CalcMapRect ((int)btnLabelRect.x, (int)btnLabelRect.y), string.Empty, style);
        GUI.EndGroup ();

        return IsTogle;
    }

    public bool ShowSimpleTogleButton (bool IsTogle, GUIStyle normalStyle, GUIStyle activeStyle, int Left, int Top, int width, int height)
    {
        // containerRect sits at 0, 0, so showRect below is just the scaled width by height and the
        // style fills the group.
        Rect containerRect = new Rect (0, 0, width, height);
        Rect checkRect = CalcGuiRect (new Rect (Left, Top, containerRect.width, containerRect.height));
        if (Input.GetMouseButtonDown (0) && !IsToggleMouseDown)
        {
            Vector2 mousePos = GUIUtility.ScreenToGUIPoint (Event.current.mousePosition);
            if (checkRect.Contains (mousePos))
            {
                IsToggleMouseDown = true;
                ButtonSound.PlayOneShot (ButtonSound.clip);
                IsTogle = !IsTogle;
            }
        } else if (!Input.GetMouseButtonDown (0) && IsToggleMouseDown)
        {
            IsToggleMouseDown = false;
        }
        GUI.BeginGroup (checkRect);
        Rect showRect = new Rect (-aspect * containerRect.x, -aspect * containerRect.y, aspect * width, aspect * height);
        // normalStyle shows when the toggle is off and activeStyle when it is on, using the state
        // after any flip on this call.
        GUI.Label (showRect, string.Empty, !IsTogle ? normalStyle : activeStyle);
        GUI.EndGroup ();
        return IsTogle;
    }

    public void ShowSimpleGUILabel (string name, GUIStyle style, int Left, int Top, int width, int height)
    {
        // The group is sized by the named item, while the image drawn inside is width by height
        // layout units, offset by the item's x and y. Anything outside the group is clipped.
        Rect itemRect = GUIDataManager.GetSrGuiItemRect (name);
        GUI.BeginGroup ( CalcGuiRect (new Rect (Left, Top, itemRect.width, itemRect.height)));
        Rect showRect = new Rect (-aspect * itemRect.x, -aspect * itemRect.y, aspect * width, aspect * height);
        GUI.Label (showRect, string.Empty, style);
        GUI.EndGroup ();
    }
}
