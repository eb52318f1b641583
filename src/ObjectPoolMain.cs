using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of floating damage texts kept as a free list linked through next, so taking and returning
/// one costs the same however many exist.
/// </summary>
public class ObjectPoolMain : MonoBehaviour
{
    public List<DamageTextMove> bullets = new List<DamageTextMove>();
    public DamageTextMove bulletPrefab;

    // How many bullets to keep around initially
    private const int INITIAL_POOL_SIZE = 10;
    /// <summary>
    /// This cap is a soft limit: once it is hit, GetBullet raises it by one rather than failing.
    /// </summary>
    private int MAX_POOL_SIZE = 20;

    // When a new bullet is needed, this will be at the front of the list
    private DamageTextMove firstAvailable;

    public GameObject _dmgContainer;

    // Fill up the pool
    private void Start()
    {
        // Ensure we've set the prefab
        if (bulletPrefab == null)
        {
            Debug.LogError("Need a reference to the bullet prefab");
        }

        // Generate the pool, each bullet pointing at the next
        for (int i = 0; i < INITIAL_POOL_SIZE; i++)
        {
            GenerateText();
        }

        // Start needs at least one generated text; with an empty list, bullets[0] would throw.
        firstAvailable = bullets[0];
        for (int i = 0; i < bullets.Count - 1; i++)
        {
            bullets[i].next = bullets[i + 1];
        }

        // A null next ends the free list, and GetBullet treats a null head as empty.
        bullets[bullets.Count - 1].next = null;
    }

    public DamageTextMove GenerateText()
    {
        // New texts start inactive under the container; the caller activates the one it takes.
        DamageTextMove bullet = Instantiate(bulletPrefab, _dmgContainer.transform);
        bullet.gameObject.SetActive(false);
        bullets.Add(bullet);
        bullet.objectPool = this;

        return bullet;
    }

    // This method is called by a bullet when it recycles itself
    public void ConfigureDeactivatedBullet(DamageTextMove deactivatedObj)
    {
        // Configure the bullet so it is returned to the pool
        deactivatedObj.next = firstAvailable;

        // The bullet becomes the new firstAvailable - the start of the list
        firstAvailable = deactivatedObj;
    }

    // Get a Bullet from the pool
    public GameObject GetBullet()
    {
        // An empty free list never returns null: a new text is made and pushed on first. Both
        // branches grow the pool by one, so the list keeps growing under steady demand.
        if (firstAvailable == null)
        {
            //Creamos un nuevo objeto si no hay disponibles
            if (bullets.Count < MAX_POOL_SIZE)
            {
                GenerateText();

                DamageTextMove newBullet = bullets[bullets.Count - 1];
                ConfigureDeactivatedBullet(newBullet);
            }
            else //Si ya hay un maximo de objetos, incrementamos el maximo y creamos un nuevo objeto
            {
                MAX_POOL_SIZE++;
                GenerateText();

                DamageTextMove newBullet = bullets[bullets.Count - 1]; 
                ConfigureDeactivatedBullet(newBullet);
            }
        }

        // Get a bullet from the front of the list
        DamageTextMove bullet = firstAvailable;

        // Move the front of the list forward
        firstAvailable = bullet.next;

        return bullet.gameObject;
    }
}
