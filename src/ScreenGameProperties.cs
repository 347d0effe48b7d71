/*
 * Holds three icon buttons, full screen, help and sound, laid out 30 pixels apart in a container
 * that starts hidden and that Show and Hide toggle. The full-screen button flips the window mode,
 * the sound button mutes or restores all audio and swaps its own textures to match, and the help
 * button only raises an event that listeners registered through the typed AddListener receive.
 */
using UnityEngine;
using System;

/// <summary>
/// Classe que gerencia os botões da tela do game
/// </summary>
public class ScreenGameProperties : GUIContainer
{
	/*-----------------------------------------------------------------------------------*/
	//ATTRIBUTES
	private bool _soundOn;
	private GUIButton _buttonFullScreen;
	private GUIButton _buttonHelp;
	private GUIButton _buttonSound;

	/*-----------------------------------------------------------------------------------*/
	//CONSTRUCTS

	public ScreenGameProperties() : base() {
		InitializeVariables();

		/*----------------*/
		
		AddChild(_buttonFullScreen);
		AddChild(_buttonHelp);
		AddChild(_buttonSound);
	}

	private void InitializeVariables() {
		this.visible 	= false;
		_soundOn		= true;
		
		_buttonFullScreen = new GUIButton(GUIManager.GetTexture("button_fullScreen_normal"), 
										 GUIManager.GetTexture("button_fullScreen_over"));
		_buttonFullScreen.transitionTime = 0.09f;
		_buttonFullScreen.AddListener(GUIMouseEventType.MOUSE_DOWN, delegate(GUIBaseEvent ev) 
                {
			if(Screen.fullScreen) {
				Screen.fullScreen = false;
			} else {
				// Going to full screen keeps the current window width and height as the
				// resolution.
				Screen.SetResolution(Screen.width, Screen.height, true);
			}
		});
		
		_buttonHelp = new GUIButton(GUIManager.GetTexture("button_help_normal"), 
										 GUIManager.GetTexture("button_help_over"));
		_buttonHelp.transitionTime = 0.09f;
		_buttonHelp.x += 30;

        _buttonHelp.AddListener(GUIMouseEventType.MOUSE_DOWN, delegate(GUIBaseEvent ev)
        {
            // This resolves to the typed Dispatch below, which passes the enum as an int to the
            // base event system.
            Dispatch(ScreenGamePropertiesEvents.BUTTON_HELP_CLICK);
        });

		_buttonSound = new GUIButton(GUIManager.GetTexture("button_soundOn_normal"), 
										 GUIManager.GetTexture("button_soundOn_over"));
		_buttonSound.transitionTime = 0.09f;
		_buttonSound.x += 60;

        _buttonSound.AddListener(GUIMouseEventType.MOUSE_DOWN, delegate(GUIBaseEvent ev)
		{
			// Volume is set to exactly 0 or 1 here, so any other global volume is replaced on the
			// next click.
			if(_soundOn) {
				_buttonSound.normalTexture	= GUIManager.GetTexture("button_soundOff_normal");
				_buttonSound.overTexture	= GUIManager.GetTexture("button_soundOff_over");
				AudioListener.volume 		= 0;
				_soundOn					= false;
			} else {
				_buttonSound.normalTexture	= GUIManager.GetTexture("button_soundOn_normal");
				_buttonSound.overTexture	= GUIManager.GetTexture("button_soundOn_over");
				AudioListener.volume 		= 1;
				_soundOn					= true;
			}
		});
	}
	public float Show()
	{
		visible = true;
			
		return 0;
	}

	public void Hide() {
		visible = false;
	}

    /// <summary>
    /// Adds a listener to a type of event dispatched by the screen game properties.
    /// </summary>
    /// <param name="p_ev">Type of event</param>
    /// <param name="p_callback">Event handler</param>
    public void AddListener(ScreenGamePropertiesEvents p_ev, GUIEventHandler p_callback) {
        // Casting to int lets this enum share the base container's integer event ids; a listener
        // added here is reached by Dispatch with the same enum value.
        AddListener((int)p_ev, p_callback);
    }

    /// <summary>
    /// Dispatches an event of this type.
    /// </summary>
    /// <param name="p_ev">Type of event.</param>
    /// <param name="p_args">Parameters returned in the event arguments.</param>
    public void Dispatch(ScreenGamePropertiesEvents p_ev, params object[] p_args) {
        Dispatch((int)p_ev, p_args);
    }
}
