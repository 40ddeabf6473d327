using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class DesktopPlayer : MonoBehaviour
{

    // bunch of fucking variables
    public Rigidbody2D rb;
    private bool isFocusing;
    private bool isFiring;
    private Vector2 moveInput;
    public float speed;
    public float focus;
    public float dmg;
    public float focusDmg;
    public float bulSpd;
    public GameObject hitbox;
    public Transform trans;
    public BulletPooler pool;
    public GameObject pbInst;
    public int count;
    public Damage invi;
    // Start is called before the first frame update
    void Start()
    {
        invi = GetComponent<Damage>();
        rb = GetComponent<Rigidbody2D>();
        trans = GetComponent<Transform>();
        pool = BulletPooler.Instance;
        
    }

    // FixedUpdate is called for physics
    void FixedUpdate()
    {
        //if focusing, move slow
        if (isFocusing)
        {
            rb.velocity = moveInput * focus;
            // The visible hitbox marker is shown only while focusing.
            hitbox.SetActive(true);
        }
        //if not focusing, move fast
        else
        {
            rb.velocity = moveInput * speed;
            hitbox.SetActive(false);
        }


        //Spawn Bullets
        if (isFiring && count%5 == 0 && !invi.invic)
        {
            if (isFocusing)//focused fire
            {
                for (int i = 0; i < 3; i++)
                {
                    // A narrow spread at -1, 0 and 1 degrees.
                    pool.PlayerBullet(trans.position, Quaternion.Euler(Vector3.forward* (i-1)), focusDmg, bulSpd);	
                }
            }
            else //regular fire
            {
                for (int i = 0; i < 5; i++)
                {
                    // A wide spread at -6, -3, 0, 3 and 6 degrees.
                    pool.PlayerBullet(trans.position, Quaternion.Euler(Vector3.forward * ((i-2)*3)), dmg, bulSpd);
                }
            }
        }

        count++;
    }



    // Input OnMove
    public void OnMove(InputAction.CallbackContext ctx)
    {
        moveInput = ctx.ReadValue<Vector2>();
    } // end of OnMove



    // Input OnFocus
    public void OnFocus(InputAction.CallbackContext ctx)
    {
        // performed and canceled together track the button being held.
        if (ctx.performed)
            isFocusing = true;
        if(ctx.canceled)
            isFocusing = false;
    }// end of OnFocus



    // Input OnFire
    public void OnFire(InputAction.CallbackContext ctx)
    {

        if (ctx.performed)
            isFiring = true;
        if (ctx.canceled)
            isFiring = false;
    }// end of OnFire


}
