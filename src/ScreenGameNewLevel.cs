/*
 * Plays a one-shot level-up banner: a background sprite widens from zero horizontal scale and a
 * text sprite grows from zero, both fading in and out by tweens, then a timer restores the start
 * scales so it can play again. Setting width or height centers both sprites in that size, while
 * reading them gives the text sprite's size.
 */
using UnityEngine;

public class ScreenGameNewLevel : GUIContainer {
    private GUISprite _fundoNewLevel;
    private GUISprite _textNewLevel;

    public ScreenGameNewLevel() : base() {
        InitializeVariables();

        AddChild(_fundoNewLevel);
        AddChild(_textNewLevel);
    }

    public override float width {
        get { return _textNewLevel.width; }
        set {
            base.width = value;

            _fundoNewLevel.x = value * 0.5f;
            _textNewLevel.x = value * 0.5f;
        }
    }
    public override float height {
        get { return _textNewLevel.height; }
        set {
            base.height = value;

            _fundoNewLevel.y = value * 0.5f;
            _textNewLevel.y = value * 0.5f;
        }
    }

    private void InitializeVariables() {
        this.visible = false;

        _fundoNewLevel = new GUISprite(GUIManager.GetTexture("level_up_fundo"));
        // Center pivots make the scale tweens grow each sprite outward from its middle, which is
        // the point the width and height setters place.
        _fundoNewLevel.pivot = new Vector2(_fundoNewLevel.width * 0.5f, _fundoNewLevel.height * 0.5f);
        _fundoNewLevel.scaleX = 0;

        _textNewLevel = new GUISprite(GUIManager.GetTexture("level_up_text"));
        _textNewLevel.pivot = new Vector2(_textNewLevel.width * 0.5f, _textNewLevel.height * 0.5f);
        _textNewLevel.scale = Vector2.zero;
    }

    public void NewLevel() {
        this.visible = true;

        TweenManager.Add<float>(_fundoNewLevel, "alpha", 1, 0.3f, 0, CubicEase.Out);
        TweenManager.Add<float>(_fundoNewLevel, "scaleX", 1, 1.3f, 0, CubicEase.Out);
        TweenManager.Add<float>(_fundoNewLevel, "alpha", 0, 0.3f, 0.8f, CubicEase.Out);

        TweenManager.Add<float>(_textNewLevel, "alpha", 1, 0.3f, 0.1f, CubicEase.Out);
        TweenManager.Add<Vector2>(_textNewLevel, "scale", new Vector2(1, 1), 1f, 0.1f, CubicEase.Out);
        TweenManager.Add<float>(_textNewLevel, "alpha", 0, 0.4f, 0.9f, CubicEase.Out);

        // Two seconds is after every tween above ends (the latest, the 1.3 s widen and the text
        // fade-out, end at 1.3 s), so the scales reset while both sprites are at alpha 0.
        Timer.TimedFunction(2f, delegate() {
            _fundoNewLevel.scaleX = 0;
            _textNewLevel.scale = Vector2.zero;
        });
    }
}
