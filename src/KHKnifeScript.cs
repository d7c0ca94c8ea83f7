/*
 * Drives one knife's physics and reports what it hits. A throw applies an impulse. The first
 * collision either sticks the knife into a board or knocks it away from another knife, and each
 * outcome goes to OnCollisionEnterAction as "Gameboard", "Knife" or "Fruit". isActive is the
 * shared gate: it starts true and the first collision clears it. While it is false, throws and
 * collisions are ignored, but fruit triggers still fire.
 */
using UnityEngine;

public class KHKnifeScript : MonoBehaviour
{
public bool isActive;
private Rigidbody2D rb;
private PolygonCollider2D knifeCollider;

public string collisionTag;
public bool collideFruit;

/// <summary>
/// Subscribers receive the knife and a tag string; when the action is null the notification is
/// skipped.
/// </summary>
public System.Action<KHKnifeScript, string> OnCollisionEnterAction;
void Awake()
{
    rb = GetComponent<Rigidbody2D>();
    knifeCollider = GetComponent<PolygonCollider2D>();
    isActive = true;
    collisionTag = string.Empty;
    collideFruit = false;
}
void Start()
{
    
}

// Update is called once per frame
void Update()
{
    
}

public void knifeThrow(Vector2 throwForce)
{
    if(!isActive)
    {
        return;
    }

    rb.AddForce(throwForce, ForceMode2D.Impulse);
    rb.gravityScale = 1.0f;
}

public void knifeFall(float t, bool isDestroy = false)
{
    // Setting the body to Dynamic first lets the velocity change move it even if it was kinematic.
    rb.bodyType = RigidbodyType2D.Dynamic;
    rb.angularDrag = 2.0f;
    rb.velocity = new Vector2(rb.velocity.x, -7.0f);
    // After t seconds the coroutine stops all motion and removes gravity, and it destroys the
    // object only when isDestroy is true.
    StartCoroutine(knifeFalling(t, isDestroy));
}

void OnCollisionEnter2D(Collision2D collision)
{
    if(!isActive)
    {
        return;
    }

    // The flag is cleared before the tag checks, so a knife reacts to one collision only, whatever
    // it hit.
    isActive = false; 
    if(collision.collider.tag == "Gameboard")
    {
        rb.velocity = new Vector2(0.0f, 0.0f);
        // Zero velocity plus a kinematic body keeps the knife fixed where it struck the board.
        rb.bodyType = RigidbodyType2D.Kinematic;
        if(OnCollisionEnterAction != null)
        {
            OnCollisionEnterAction(this, "Gameboard");
        }

        // points returns a copy, so the shortened copy is assigned back to change the shape.
        Vector2[] points = knifeCollider.points;
        // Set changes the element in place because array elements are variables, so points 1 and 2
        // each lose 0.3 in y.
        points[1].Set(points[1].x, points[1].y - 0.3f);
        points[2].Set(points[2].x, points[2].y - 0.3f);
        knifeCollider.points = points;
    }

    else if(collision.collider.tag == "Knife")
    {
        // With its collider off, the knife falls through everything until it is frozen 2 seconds
        // later.
        knifeCollider.enabled = false;
        knifeFall(2.0f);
        if(OnCollisionEnterAction != null)
        {
            OnCollisionEnterAction(this, "Knife");
        }
    }
}

void OnTriggerEnter2D(Collider2D collision)
{
    if(collision.tag == "Fruit")
    {
        if(OnCollisionEnterAction != null)
        {
            OnCollisionEnterAction(this, "Fruit");
        }

        collision.gameObject.SetActive(false);
    }
}

System.Collections.IEnumerator knifeFalling(float t, bool isDestroy)
{
    yield return new WaitForSeconds(t);
    rb.angularDrag = 0.0f;
    rb.velocity = new Vector2(0.0f, 0.0f);
    rb.gravityScale = 0.0f;
    if(isDestroy)
    {
        Destroy(this.gameObject);
    }
}

public void OnFruitsCollide()
{
    collideFruit = true;
}

public void OnExplosion()
{
    rb.bodyType = RigidbodyType2D.Dynamic;
    // An upward impulse of 15 with a random sideways part between -4 and 4, plus spin and a
    // gravity scale of 5, flings the knife up and then pulls it down fast.
    rb.AddForce(new Vector2(Random.Range(-4.0f, 4.0f), 15.0f), ForceMode2D.Impulse);
    rb.AddTorque(6.0f, ForceMode2D.Impulse);
    rb.gravityScale = 5.0f;
}
}
