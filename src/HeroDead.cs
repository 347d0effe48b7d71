using UnityEngine;

/// <summary>
/// Death pose; cycles back to weapon 0 so the first weapon is shown.
/// </summary>
public class HeroDead : HeroTask
{
    // Use this for initialization
    void OnEnable()
    {
        entity.Move(Vector3.zero);
        entity.currentAttack = null;
        
        // Muda para a primeira arma
        while(((Rex)entity).weaponIndex != 0)
        {
            ((Rex)entity).ChangeWeapon();
        }

        entity.animation.CrossFade(animationClip.name);
    }
}
