/*
 * An enemy version of Attack. Initialize registers it in the enemy's behaviorTable under its
 * GameObject name, creating the table if needed. While it runs, it can turn the enemy toward the
 * targeted player. Near the clip's end it chains to nextAttack, or returns to Engage with
 * attackDelay set to delay.
 */
using UnityEngine;

public class EnemyAttack : Attack
{
    public Behavior nextAttack;
    public float distance;

    [HideInInspector]
    public Enemy enemy;

    public bool lookAtTarget = true;

    public float delay = 2.0f;

    public override void Initialize()
    {
        base.Initialize();
        enemy = entity as Enemy;

        if (enemy.behaviorTable == null)
        {
            enemy.behaviorTable = new System.Collections.Generic.Dictionary<string, Behavior>();
        }

        // Add throws if another behavior already registered this name.
        enemy.behaviorTable.Add(name, this);
    }

    public override void Update()
    {
        base.Update();

        if (lookAtTarget)
        {
            var dir = entity.currentPlayerTargeted.position - entity.transform.position;
            dir.y = 0;
            // This is a yaw-only turn because y is zeroed, and the slerp closes 8 * deltaTime of
            // the gap each frame.
            entity.transform.rotation = Quaternion.Slerp(entity.transform.rotation,
                Quaternion.LookRotation(dir), 8 * Time.deltaTime);
        }
        if (entity.animation[animationClip.name].normalizedTime >= 0.99f)
        {
            if (nextAttack != null)
            {
                enemy.ChangeBehavior(nextAttack.name);
            }
            else
            {
                enemy.ChangeBehavior("Engage");
                enemy.attackDelay = delay;
            }
        }
    }
}
