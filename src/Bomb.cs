/*
 * A projectile that explodes either on touching a Player-tagged collider or when travelTime,
 * counted down by frame time, reaches zero. Explode spawns every effect at the bomb, releases its
 * hit box and then destroys the bomb.
 */
using UnityEngine;

public class Bomb : Projectile
{
    public HitBox hitBox;
    public VisualEffect[] effects;
    public float travelTime = 1.0f;

    protected virtual void Explode()
    {
        for (int i = 0; i < effects.Length; i++)
        {
            Instantiate(effects[i].effect, transform.position, Quaternion.identity);
        }
        if (hitBox != null)
        {
            // The hit box is unparented first so that destroying the bomb does not also destroy
            // the now active hit box.
            hitBox.transform.parent = null;
            hitBox.gameObject.SetActiveRecursively(true);
        }

		Destroy(gameObject);
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        if (collision.collider.tag == "Player")
        {
            Explode();
        }
    }

    public void Update()
    {
        travelTime -= Time.deltaTime;
        if (travelTime <= 0)
        {
            Explode();
        }
    }

}
