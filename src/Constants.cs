using UnityEngine;

/// <summary>
/// Shared delegates, enums and interfaces for the game and its GUI and tween code.
/// </summary>
public delegate void TimerEventHandler(TimerEvent ev);
/// <summary>
/// Maps progress r to an eased value, like LinearEase.Ease or CubicEase.Out.
/// </summary>
public delegate float TransitionHandler(float r);
public delegate void TweenEventHandler(TweenEvent ev);
public delegate void BaseEventHandler(BaseEvent ev);
public delegate void GUIEventHandler(GUIBaseEvent ev);
public delegate void EmptyHandler();

public enum TimerEventType
{
	START, UPDATE, PAUSE, UNPAUSE, STOP, STEP, RESET, COMPLETE
}

/// <summary>
/// Numbered from 3000 so these events keep clear of the GUI event ranges.
/// </summary>
public enum ScreenGamePropertiesEvents
{
	BUTTON_HELP_CLICK = 3000
}
public enum EnemyType
{
	TYPE_1,
	TYPE_2,
	TYPE_3,
	TYPE_4,
}
public enum GameStates
{
	MENU,
	INTRO,
	IN_GAME,
	GAME_OVER
}
public enum HeroStates
{
	IDLE,
	ATTACKING,
	RUN,
	EVADE,
	HIT,
	BIG_HIT,
	DEAD
}
public enum BlendMode
{
	DEFAULT,
	ADD
}
public enum BitmapScaleMode
{
	Fill,   		//Fill the whole visible space.
	Pattern, 	// Pattern, repeating the bitmap to fill the whole area.
	FitWidth,	// Maintain the proportion in X and increase in Y if needed
	FitHeight	// Maintain the proportion in Y and increase in X if needed
};
public enum VerticalAlign
{
	TOP, CENTER, BOTTOM
}
public enum HorizontalAlign
{
	LEFT, CENTER, RIGHT
}
public enum Buttons
{
	ATTACK_1,
	ATTACK_2,
	FIRE_ATTACK,
	CHANGE_WEAPON
}
public enum GUIEventType
{// Event Types
	INITIALIZED,
	START,
	ADDED,
	REMOVED,
	UPDATE,
	DRAW
}
/// <summary>
/// Mouse, stage and text event types start at 40, 20 and 60 so their values never overlap
/// GUIEventType or one another.
/// </summary>
public enum GUIMouseEventType
{
	MOUSE_OVER = 40,
	MOUSE_OUT,
	MOUSE_DOWN,
	MOUSE_MOVE,
	MOUSE_HOLD,
	MOUSE_STAY,
	MOUSE_UP,
	MOUSE_CLICK,
	MOUSE_WHEEL,
	MOUSE_DOUBLE_CLICK
}
public enum GUIStageEventType
{
	RESIZE = 20,
	FULL_SCREEN
}
public enum GUITextEventType
{
	TEXT_FIELD_CHANGE = 60,
	TEXT_FIELD_ENTER_PRESS,
	TEXT_FIELD_ERASE
}
public enum TweenEventType
{
	CREATED,	// Tween created, no pass time yet
	START,		// Tween starts, not called when an awake tween is reversed in time
	AWAKE,		// Tween awaked, activated
	DELAY,		// Tween delay, besides the start delay, tween can delay on a given time
	UPDATE,		// Normal update phase, not called on delay either
	PAUSE,		// Tween paused, pauses are overlapable so multiple pause events can occure
	UNPAUSE,	// Tween unpause, to be able to catch all pauses... only on when all of the current pauses are unpaused
	CANCEL,		// Tween canceled, all remaining time in the canceled tween is skipped
	COMPLETE	// Tween ends, it is reached time 1 or the cancel command is called, not called when time is reversed
}
/// <summary>
/// Two groups: per-attack and boss milestones from 100, session events from 200.
/// </summary>
public enum StatsData
{
	ON_VAN_KLEISS_DEFEATED = 100,
	ON_ALL_REGULAR_ATTACKS_USED,
	ON_ALL_SPECIAL_ATTACKS_USED,
	ON_GAME_OVER = 200,
	ON_COMBO_END,
	ON_HEALTH_PICKUP,
	ON_LEVEL_UP,
	ON_ENEMY_DEFEATED
}
public enum TextFieldType
{
	DYNAMIC,	// dynamic text field, can't be editable by user
	SELECTABLE,	// dynamic text field, but it can be copied by the user
	INPUT,		// input text field, editable by the user
	PASSWORD
}
/// <summary>
/// The values are Unity TextAnchor values, so a cast to TextAnchor yields lower-edge anchoring.
/// </summary>
public enum TextFieldAligment
{
	LEFT = (int)TextAnchor.LowerLeft,
	CENTER = (int)TextAnchor.LowerCenter,
	RIGHT = (int)TextAnchor.LowerRight
}
public enum TextFieldAutoSize
{
	NONE,	// no auto size
	WIDTH,	// auto set the width
	HEIGHT,	// auto set the height
	ALL		// auto set both, width and height
}
public enum InstructionsWindowType
{
	INSTRUCTIONS,
	MOVELIST
}
public enum InstructionsContentInstEvent
{
	BT_MOVES_LIST_CLICK = 2000
}
public enum InstructionsContentMListEvent
{
	/// <summary>
	/// Shares the value 3000 with BUTTON_HELP_CLICK, so events from the two enums are told apart
	/// only by their source.
	/// </summary>
	BT_BACK_CLICK = 3000
}
/// <summary>
/// Same weapon order as the four frames in the icon sheet and the textures scWeapons_weapon0..3.
/// </summary>
public enum Weapons
{
	SWORD,
	HANDS,
	BAZOOKA,
	BARE_HANDS
}
public enum Events
{
	BOSS_ACTIVE,
	ENEMY_DIED,
	STATE_CHANGED,
	BOSS_DIED
}
public enum AttackState
{
	PRE_HIT,
	HIT,
	POST_HIT,
}
public enum CancelationTypes
{
	BUFFERED,   //If an attack was performed while the attack is not close to the end this attack will be buffered
	INSTANT    //If an attack arrives this one will reset the current whatever was doing the enemy
}
public enum SelectorType
{
	PRIORITY,
	RANDOM
}
public enum BehaviorResult
{
	RUNNING, SUCCEED, FAIL
}
public interface IAtractable 
{
	void BeInfluenced(float forcePower, Vector3 forceDirection, Vector3 rotationInfluence);
	void ForceFieldEnter(ForceField field);
	void ForceFieldExit(ForceField field);
}
/// <summary>
/// Callbacks a tweened object gets; TweenOverlap decides what happens when a second tween covers
/// the same node.
/// </summary>
public interface ITweenable
{
	void TweenStart(TweenNode p_node);
	void TweenDelay(TweenNode p_node);
	void TweenAwake(TweenNode p_node);
	void TweenUpdate(TweenNode p_node);
	void TweenComplete(TweenNode p_node);
	bool TweenOverlap(TweenNode p_node, TweenNode p_overlap);
	void TweenCancel(TweenNode p_node);
}
/// <summary>
/// State for a state machine over EntityType; Evaluate returns a score for the entity.
/// </summary>
public interface IState<EntityType>
{
	void Enter(EntityType entity);
	void Execute(EntityType entity);
	void Exit(EntityType entity);
	
	float Evaluate(EntityType entity);
}
