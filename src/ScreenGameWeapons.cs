/*
 * Shows the current weapon as an icon plus a sliding strip of weapon pictures behind a mask, and
 * flashes a weapon slot on level-up. SetWeapon starts an exit tween and schedules ChangeTween,
 * which swaps the icon frame and slides the icon and strip to the new slot. NewWeapon runs on its
 * own and only tweens the alpha of the level-up sprites. While the container updates, a listener
 * swaps the space-button texture as the key goes down and up.
 */
using UnityEngine;

public class ScreenGameWeapons : GUIContainer
{
	private GUISprite _backgroundBarra;
	private GUISprite _backgroundCircle;
	private GUIMovieClip _weapon_icon;
	private GUIMovieClip _weapon_icon_glow;
	private GUIContainer _containerParentMask;
	private GUIContainer _mask;
	private GUIContainer _containerMask;
	private GUISprite _spWeaponsMove;
	private GUISprite _btSpace;
	private Texture2D _textureSpaceNormal;
	private Texture2D _textureSpaceClicked;
	private GUISprite[] _spWeaponsLevelUp;
	
	private float _timeToChange = 0.07f;
	private float _spaceToMoveWhenChange = -4;
	private float _timeToChangeWeaponLevelUp = 0.8f;
	private Vector2 _initialPosition;

	/// <summary>
	/// Maps NewWeapon's input to a slot index, for example 0 to slot 2 and 2 to slot 0.
	/// </summary>
	int[] _weaponArray = new int[]{2,3,0,1};

	public ScreenGameWeapons() : base()
	{
		InitializeVariables();
		AddChild(_backgroundBarra);
		AddChild(_backgroundCircle);
		AddChild(_weapon_icon);
		AddChild(_weapon_icon_glow);
		// The strip sits inside _mask, so only its 126-pixel-wide window shows, which is three
		// 42-pixel slots.
		_backgroundBarra.AddChild(_containerParentMask);
		_containerParentMask.AddChild(_mask);
		_mask.AddChild(_containerMask);
		AddChild(_btSpace);
		_containerMask.AddChild(_spWeaponsMove);
		for(int i = 0; i < _spWeaponsLevelUp.Length; i++)
		{
			_containerMask.AddChild(_spWeaponsLevelUp[i]);
		}
	}

	private void InitializeVariables()
	{
		_backgroundBarra = new GUISprite(GUIManager.GetTexture("scWeapons_backgroundWeapons"));
		_backgroundBarra.x = 24;
		_backgroundCircle = new GUISprite(GUIManager.GetTexture("scWeapons_circleBackground"));

		//Weapon Icon
		_weapon_icon = new GUIMovieClip(string.Empty, GUIManager.GetTexture("weapons_icons"), 0, 0, 4, 39, 27);
		_initialPosition = new Vector2(6,9);
		_weapon_icon.position = _initialPosition;

		_weapon_icon_glow = new GUIMovieClip(string.Empty, GUIManager.GetTexture("weapons_icons_glow"), 0, 0, 4, 39, 27);
		_weapon_icon_glow.position = _initialPosition;
		_weapon_icon_glow.alpha = 0;

		_containerParentMask = new GUIContainer();
		_containerParentMask.x = 25;
		//Mask
		_mask = new GUIContainer();
		_mask.hasMask = true;
		_mask.maskSize = new Vector2(126,27);

		_containerMask = new GUIContainer();

		_spWeaponsMove = new GUISprite(GUIManager.GetTexture("scWeapons_spWeapons_normal"));
		_spWeaponsMove.y = -2;

		_textureSpaceNormal = GUIManager.GetTexture("scWeapons_btSpace_normal");
		_textureSpaceClicked = GUIManager.GetTexture("scWeapons_btSpace_clicked");

		_btSpace = new GUISprite(_textureSpaceNormal);
		_btSpace.position = new Vector2(100,34);

		AddListener(GUIEventType.UPDATE,(GUIBaseEvent ev) => {
			if(Input.GetKeyDown(KeyCode.Space))
			{
				_btSpace.texture = _textureSpaceClicked;
			}
			if(Input.GetKeyUp(KeyCode.Space))
			{
				_btSpace.texture = _textureSpaceNormal;
			}
		});

		// The eight sprites are two copies of the four weapon textures (i % 4) spaced 42 pixels
		// apart, so slot n and slot n+4 show the same weapon. All start invisible.
		_spWeaponsLevelUp = new GUISprite[8];
		for(int i = 0; i < _spWeaponsLevelUp.Length; i++)
		{
			_spWeaponsLevelUp[i] = new GUISprite(GUIManager.GetTexture("scWeapons_weapon"+(i % 4)));
			_spWeaponsLevelUp[i].position = new Vector2(42*i,-2);
			_spWeaponsLevelUp[i].alpha = 0;
		}
	}

	public void SetWeapon(int p_number)
	{
		// Inputs outside 0..3 are clamped to the nearest end.
		p_number = Mathf.Clamp(p_number,0,3);
		// The icon slides from x 6 to 2 and fades out over 0.07 s. ChangeTween runs 0.01 s after
		// that finishes.
		TweenManager.Add(_weapon_icon,"x",_initialPosition.x+_spaceToMoveWhenChange , _timeToChange, 0, LinearEase.Ease);
		TweenManager.Add(_weapon_icon,"alpha",0 , _timeToChange, 0, CubicEase.Out);
		// ChangeTween is named by a string here, so renaming it means changing this string too.
		Timer.TimedFunction(_timeToChange + 0.01f, this, "ChangeTween",p_number);
	}

	public void NewWeapon(int p_number)
	{
		// The input is wrapped into 0..3 before the array lookup.
		p_number = p_number%4;
		Debug.Log(p_number);
		p_number = _weaponArray[p_number];
		// Each pair of calls sets the same alpha on both copies of the slot. The eight pairs start
		// 0.8 s apart and alternate between 1 and 0, giving four flashes over 6.4 s that end
		// invisible.
		TweenManager.Add(_spWeaponsLevelUp[p_number],"alpha" ,1f, _timeToChangeWeaponLevelUp, 0, CubicEase.Out);
		TweenManager.Add(_spWeaponsLevelUp[p_number+4],"alpha" ,1f, _timeToChangeWeaponLevelUp, 0, CubicEase.Out);

		TweenManager.Add(_spWeaponsLevelUp[p_number],"alpha" ,0f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp, CubicEase.Out);
		TweenManager.Add(_spWeaponsLevelUp[p_number+4],"alpha" ,0f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp, CubicEase.Out);

		TweenManager.Add(_spWeaponsLevelUp[p_number],"alpha" ,1f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*2, CubicEase.Out);
		TweenManager.Add(_spWeaponsLevelUp[p_number+4],"alpha" ,1f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*2, CubicEase.Out);

		TweenManager.Add(_spWeaponsLevelUp[p_number],"alpha" ,0f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*3, CubicEase.Out);
		TweenManager.Add(_spWeaponsLevelUp[p_number+4],"alpha" ,0f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*3, CubicEase.Out);

		TweenManager.Add(_spWeaponsLevelUp[p_number],"alpha" ,1f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*4, CubicEase.Out);
		TweenManager.Add(_spWeaponsLevelUp[p_number+4],"alpha" ,1f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*4, CubicEase.Out);

		TweenManager.Add(_spWeaponsLevelUp[p_number],"alpha" ,0f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*5, CubicEase.Out);
		TweenManager.Add(_spWeaponsLevelUp[p_number+4],"alpha" ,0f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*5, CubicEase.Out);


		TweenManager.Add(_spWeaponsLevelUp[p_number],"alpha" ,1f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*6, CubicEase.Out);
		TweenManager.Add(_spWeaponsLevelUp[p_number+4],"alpha" ,1f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*6, CubicEase.Out);

		TweenManager.Add(_spWeaponsLevelUp[p_number],"alpha" ,0f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*7, CubicEase.Out);
		TweenManager.Add(_spWeaponsLevelUp[p_number+4],"alpha" ,0f, _timeToChangeWeaponLevelUp, _timeToChangeWeaponLevelUp*7, CubicEase.Out);

	}
	private void ChangeTween(int p_newWeapon)
	{
		_weapon_icon.frame = p_newWeapon;
		_weapon_icon_glow.frame = p_newWeapon;
		// The icon jumps to x 10, on the side opposite where it faded out, so the next tween
		// slides it back to 6 as if entering.
		_weapon_icon.x = _initialPosition.x-_spaceToMoveWhenChange;
		_weapon_icon_glow.x = _initialPosition.x-_spaceToMoveWhenChange;
		// Cancelling first removes any icon tweens still running, such as those left by a quick
		// second SetWeapon call, so they don't fight the new ones.
		TweenManager.Cancel(_weapon_icon);
		TweenManager.Add(_weapon_icon,"x",_initialPosition.x , _timeToChange, 0, LinearEase.Ease);
		TweenManager.Add(_weapon_icon,"alpha",1 , _timeToChange, 0, LinearEase.Ease);
		_weapon_icon_glow.alpha = 1;
		TweenManager.Add(_weapon_icon_glow,"x",_initialPosition.x , _timeToChange, 0, LinearEase.Ease);
		// The glow starts fully visible and fades over 0.2 s, but only once the 0.07 s slide-in is
		// done.
		TweenManager.Add(_weapon_icon_glow,"alpha",0 , 0.2f, _timeToChange, LinearEase.Ease);

		// The strip moves 42 pixels left per slot, so weapon 3 puts it at x -126.
		TweenManager.Add(_containerMask, "x", p_newWeapon*-42, _timeToChange, 0, CubicEase.Out);
	}

	/// <summary>
	/// Always returns 0, since showing is instant and has no tween to wait for.
	/// </summary>
	public float Show()
	{
		visible = true;
		return 0;
	}

	public void Hide()
	{
		visible = false;
	}

	void fn(GUIBaseEvent ev)
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			_btSpace.texture = _textureSpaceClicked;
		}
		if(Input.GetKeyUp(KeyCode.Space))
		{
			_btSpace.texture = _textureSpaceNormal;
		}
	}
}
