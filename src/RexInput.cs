/*
 * Turns player input into Rex actions each frame, but only while the game is IN_GAME, checking
 * weapon change, then attacks, then evades. Attacks are refused during ATTACKING, EVADE, HIT and
 * BIG_HIT. The two regular attacks start on button release; the fire attack starts on press, only
 * with a full specialBar, which it then empties. Evades start only from IDLE or RUN when an
 * arrow's KeyCombo reports true, and first cycle the weapon back to index 0.
 */
using UnityEngine;

public class RexInput : MonoBehaviour
{
    Rex rex;

    public KeyCombo leftArrow;
    public KeyCombo rightArrow;
    public KeyCombo forwardArrow;
    public KeyCombo backArrow;

    void Start()
    {
        rex = GetComponent<Rex>();

        leftArrow = new KeyCombo(KeyCode.LeftArrow, 2, 0.2f);
        rightArrow = new KeyCombo(KeyCode.RightArrow, 2, 0.2f);
        forwardArrow = new KeyCombo(KeyCode.UpArrow, 2, 0.2f);
        backArrow = new KeyCombo(KeyCode.DownArrow, 2, 0.2f);
    }

    void Update()
    {
        if (Game.it.state != GameStates.IN_GAME) return;

        ChangeWeaponInput();
        AttackInput();
        EvadeInput();
    }

    void ChangeWeaponInput()
    {
		if(Input.GetButtonDown(Game.it.buttons[Buttons.CHANGE_WEAPON]))
		{
            rex.ChangeWeapon();
		}
    }

    void AttackInput()
    {
        if (rex.state == HeroStates.ATTACKING) return;

        if (rex.state == HeroStates.EVADE) return;

        if (rex.state == HeroStates.HIT) return;

        if (rex.state == HeroStates.BIG_HIT) return;
		
		// Because of the else-if chain, only one attack starts per frame, and ATTACK_1 is checked
		// first.
		if (Input.GetButtonUp(Game.it.buttons[Buttons.ATTACK_1]))
		{
			rex.ChangeState(HeroStates.ATTACKING, rex.attackTable[Buttons.ATTACK_1]);
		}
		else if (Input.GetButtonUp(Game.it.buttons[Buttons.ATTACK_2]))
		{
			rex.ChangeState(HeroStates.ATTACKING, rex.attackTable[Buttons.ATTACK_2]);
		}
		else if (Input.GetButtonDown(Game.it.buttons[Buttons.FIRE_ATTACK]))
		{
			if (rex.specialBar >= 1.0f)
			{
				rex.ChangeState(HeroStates.ATTACKING, rex.attackTable[Buttons.FIRE_ATTACK]);
				rex.specialBar = 0.0f;
				GUIManager.screenGame.SetCircleLevel(rex.specialBar);
			}
		}
    }

    void EvadeInput()
    {
        if (rex.state != HeroStates.IDLE && rex.state != HeroStates.RUN) return;

        // Once one KeyCombo reports true, the else-if chain leaves the later ones un-updated for
        // that frame.
        if (leftArrow.Update())
        {
            // ChangeWeapon refuses only during ATTACKING or EVADE, and the state here is IDLE or
            // RUN, so each call can advance the weapon.
            while (rex.weaponIndex != 0)
            {
                rex.ChangeWeapon();
            }
            // This is a world-axis direction; HeroEvade faces the hero opposite to it.
            rex.evadeDirection = new Vector3(-1, 0, 0);
            rex.ChangeState(HeroStates.EVADE);
        }
        else if (rightArrow.Update())
        {
            while (rex.weaponIndex != 0)
            {
                rex.ChangeWeapon();
            }
            rex.evadeDirection = new Vector3(1, 0, 0);
            rex.ChangeState(HeroStates.EVADE);
        }
        else if (forwardArrow.Update())
        {
            while (rex.weaponIndex != 0)
            {
                rex.ChangeWeapon();
            }
            rex.evadeDirection = new Vector3(0, 0, 1);
            rex.ChangeState(HeroStates.EVADE);
        }
        else if (backArrow.Update())
        {
            while (rex.weaponIndex != 0)
            {
                rex.ChangeWeapon();
            }
            rex.evadeDirection = new Vector3(0, 0, -1);
            rex.ChangeState(HeroStates.EVADE);
        }
    }
	
}
