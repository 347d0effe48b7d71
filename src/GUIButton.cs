/*
 * Builds a button from layers added in a fixed order: normal, over and active sprites, an
 * invisible _button sprite and, for text buttons, a text field. The texture constructors chain,
 * and each one adds a layer plus the mouse listeners that raise or drop its alpha. The change
 * happens at once or, when transitionTime is positive, through a linear TweenManager tween. The
 * first texture supplied sizes _button, which sets the button's height.
 */
using UnityEngine;

public class GUIButton : GUIContainer
{
	private GUISprite _normalSprite;
	private GUISprite _overSprite;
	private GUISprite _activeSprite;
	private GUISprite _lastTexture;
	private GUISprite _button;
	private GUITextField _textButton;
	/// <summary>
	/// Kept in step with _transitionTime by the transitionTime setter and read on every event, so a
	/// later change affects listeners already added.
	/// </summary>
	private bool _useTransitions;
	private float _transitionTime;
	
	/// <summary>
	/// Every layer starts at alpha 0, so a layer whose texture is never set draws nothing; the
	/// other constructors run this one first.
	/// </summary>
	public GUIButton(){
		_useTransitions = false;
		_transitionTime = 0;
		
		_normalSprite = new GUISprite();
		_normalSprite.alpha = 0;
		AddChild(_normalSprite);
		
		_overSprite = new GUISprite();
		_overSprite.alpha = 0;
		AddChild(_overSprite);
		
		_activeSprite = new GUISprite();
		_activeSprite.alpha = 0;
		AddChild(_activeSprite);
		
		_button = new GUISprite();
		_button.alpha = 0;
		AddChild(_button);
	}
	
	/// <summary>
	/// The text-only constructor chains to this() for the empty layers, then puts the text on top;
	/// the button's size is the text's.
	/// </summary>
	public GUIButton(string p_buttonText, Font p_font, Color p_normalColor, Color p_overColor) : this(){
		_textButton = new GUITextField();
		_textButton.font = p_font;
		_textButton.autoSize = TextFieldAutoSize.ALL;
		_textButton.color = p_normalColor;
		_textButton.singleLine = true;
		_textButton.text = p_buttonText;
		// These listeners sit on the text field, not the button, and only the two colors captured
		// here are ever applied.
		_textButton.AddListener(GUIMouseEventType.MOUSE_OVER, (GUIBaseEvent ev)=>{
			if(!_useTransitions){
				_textButton.color = p_overColor;
			}else{
				// The tween length is transitionTime times Time.timeScale: 0.09 at a time scale of
				// 0.5 passes 0.045.
				TweenManager.Add(_textButton, "color", p_overColor, _transitionTime*Time.timeScale, 0, LinearEase.Ease);
			}
		});
		_textButton.AddListener(GUIMouseEventType.MOUSE_OUT, (GUIBaseEvent ev)=>{
			if(!_useTransitions){
				_textButton.color = p_normalColor;
			}else{
				TweenManager.Add(_textButton, "color", p_normalColor, _transitionTime*Time.timeScale, 0, LinearEase.Ease);
			}
		});
		AddChild(_textButton);
	}
	
	/// <summary>
	/// A null texture returns early, but the bodies of the chained constructors still run, so an
	/// over or active texture can be set without a normal one.
	/// </summary>
	public GUIButton(Texture2D p_normalTexture) : this(){
		if (p_normalTexture == null) {
			return;
		}
		
		InitializeButton(p_normalTexture);
		
		_normalSprite.texture = p_normalTexture;
		_normalSprite.alpha = 1;
	}
	
	public GUIButton(Texture2D p_normalTexture, Texture2D p_overTexture) : this(p_normalTexture){
		
		if (p_overTexture == null) {
			return;
		}
		
		InitializeButton(p_overTexture);
		
		_overSprite.texture = p_overTexture;
		
		// Hover listeners go on the button itself; the over sprite was added after the normal one,
		// and alpha 1 shows it in place of the normal image.
		AddListener(GUIMouseEventType.MOUSE_OVER, (GUIBaseEvent ev) => {
			if(!_useTransitions){ 
				_overSprite.alpha = 1;
			}else{
				TweenManager.Add(_overSprite, "alpha", 1f, _transitionTime*Time.timeScale, 0, LinearEase.Ease);
			}
		});
		
		AddListener(GUIMouseEventType.MOUSE_OUT, (GUIBaseEvent ev) => {
			if(!_useTransitions){
				_overSprite.alpha = 0;
			}else{
				TweenManager.Add(_overSprite, "alpha", 0f, _transitionTime*Time.timeScale, 0, LinearEase.Ease);
			}
		});
	}
	
	public GUIButton(Texture2D p_normalTexture, Texture2D p_overTexture, Texture2D p_activeTexture) : this(p_normalTexture, p_overTexture){
		
		if (p_activeTexture == null) {
			return;
		}
		
		InitializeButton(p_activeTexture);
		
		_activeSprite.texture = p_activeTexture;
		
		AddListener(GUIMouseEventType.MOUSE_DOWN, (GUIBaseEvent ev) => {
			if(!_useTransitions){
				_activeSprite.alpha = 1;
			}else{
				TweenManager.Add(_activeSprite, "alpha", 1f, _transitionTime*Time.timeScale, 0, LinearEase.Ease);
			}
		});
		
		AddListener(GUIMouseEventType.MOUSE_UP, (GUIBaseEvent ev) => {
			if(!_useTransitions){
				_activeSprite.alpha = 0;
			}else{
				TweenManager.Add(_activeSprite, "alpha", 0f, _transitionTime*Time.timeScale, 0, LinearEase.Ease);
			}
		});
	}
	
	public override float width {
		get {
			// The width is read from the normal sprite but the height from _button; a text button
			// reads both from its text.
			return _textButton != null ? _textButton.width : _normalSprite.width;
		}
		// Resizes the sprite layers and _button but not the text field, so a text button keeps
		// reporting its text's width.
		set {
			if(_normalSprite != null)
				_normalSprite.width = value;
			if(_overSprite != null)
				_overSprite.width = value;
			if(_activeSprite != null)
				_activeSprite.width = value;
			_button.width = value;
		}
	}
	
	public override float height {
		get {
			return _textButton != null ? _textButton.height : _button.height;
		}
	}

	public Texture2D normalTexture {
		get {
			return _normalSprite.texture;
		}
		set {
			_normalSprite.texture = value;
		}
	}
	
	public Texture2D overTexture {
		get {
			return _overSprite.texture;
		}
		set {
			_overSprite.texture = value;
		}
	}
	
	public float transitionTime {
		get {
			return _transitionTime;
		}
		set {
			// Zero or less makes every listener change at once; the value is still stored and
			// returned by the getter.
			if(value <= 0){
				_useTransitions = false;
			}else{
				_useTransitions = true;
			}
			_transitionTime = value;
		}
	}
	
	public override RectGuide sliceGuide {
		set {
			if(_normalSprite != null) _normalSprite.sliceGuide = value;
			if(_overSprite != null) _overSprite.sliceGuide = value;
			if(_activeSprite != null) _activeSprite.sliceGuide = value;
		}
	}
	
	/// <summary>
	/// Gives _button the "blackdot" texture at the target's size, but only on the first call: with
	/// a 100x40 normal and a 120x50 over texture, _button stays 100x40.
	/// </summary>
	private void InitializeButton(Texture2D p_targetTexture){
		if (_button.texture != null) {
			return;
		}
		_button.texture = GUIManager.GetTexture("blackdot");
		_button.width = p_targetTexture.width;
		_button.height = p_targetTexture.height;
	}
	
}
