using UnityEngine;

/// <summary>
/// The hero with weapon switching; each WeaponCombo supplies its attacks plus Idle and Run
/// behaviors.
/// </summary>
public class Rex : Hero
{
    public WeaponCombo[] weaponCombos;

    public Weapons currentWeapon;
    public int weaponIndex;

    public Transform dynamicRB;
    
    public AudioClip changeWeapon;
	
	public Renderer boogiePack;

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        // Inicializa a primeira arma
        weaponIndex = 0;
        currentWeapon = weaponCombos[weaponIndex].weapon;

        ChangeState(HeroStates.IDLE);
        Physics.IgnoreCollision(dynamicRB.collider, controller);
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        // The dynamic rigidbody is kept on the hero every frame; collisions between it and the
        // controller are ignored.
        dynamicRB.position = transform.position;
        dynamicRB.rotation = transform.rotation;
    }

    /// <summary>
    /// Cycles to the next weapon, wrapping to 0, unless attacking or evading.
    /// </summary>
    public void ChangeWeapon()
    {
        if (state == HeroStates.ATTACKING) return;

        if (state == HeroStates.EVADE) return;
		
		boogiePack.enabled = false;
		
		audio.PlayOneShot(changeWeapon , 0.2f);
        // The level gate is skipped when the next index is the last one, so the last weapon is
        // always reachable.
        if (weaponIndex + 1 < weaponCombos.Length - 1)
        {
            // A locked next weapon sends a middle weapon back to weapon 0, so the cycle (and the
            // callers looping to weapon 0) always gets there.
            if (weaponCombos[weaponIndex + 1].availableAtLevel > level)
            {
                if (weaponIndex == 0) return;
                weaponCombos[weaponIndex].renderer.enabled = false;
                weaponIndex = weaponCombos.Length - 1;
            }
        }

		//Esconde arma atual.
		weaponCombos[weaponIndex].renderer.enabled = false;

		if(weaponIndex < weaponCombos.Length - 1)
		{
			weaponIndex++;
		}
		else
		{
			weaponIndex = 0;
		}

		//Mostra próxima arma.
		weaponCombos[weaponIndex].renderer.enabled = true;



        // Requires attacks to have at least as many entries as comboTree.
        for (int i = 0; i < weaponCombos[weaponIndex].comboTree.Length; i++)
        {
            attacks[i].attack = weaponCombos[weaponIndex].comboTree[i];
        }

        for (int i = 0; i < attacks.Length; i++)
        {
            attackTable[attacks[i].button] = attacks[i].attack; 
        }

        currentWeapon = weaponCombos[weaponIndex].weapon;

        // Replaces Idle and Run so the next state change uses this weapon's stance.
        behaviorTable[HeroStates.IDLE] = weaponCombos[weaponIndex].idleBehavior;
        behaviorTable[HeroStates.RUN] = weaponCombos[weaponIndex].runBehavior;

        // HeroDead cycles back to weapon 0 while dead: the hero stays dead.
        if (state != HeroStates.DEAD) ChangeState(HeroStates.IDLE);

        GUIManager.screenGame.SetWeapon(weaponIndex);
    }
}
