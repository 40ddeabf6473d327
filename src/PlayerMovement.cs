/*
 * Physics-based player controller for a hedgehog form, a werehog form and a skateboard mode. Input
 * callbacks only set flags, timers and speed terms. FixedUpdate does the per-step work: it runs
 * the ground raycast, coyote time and held-jump lift. It then combines stick input, currentSpeed,
 * boostingSpeed, momentumSpeed and the spindash charge into fullSpeed, and drives the rigidbody
 * along its facing direction. Rotation slerps toward the camera-relative stick heading and the
 * ground slope. Other scripts reach the controller through the static Instance and raise darkness,
 * which the werehog spends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMovement : MonoBehaviour
{

    #region Variables
    
    public Rigidbody rb;
    public Transform trans;
    public Transform cam;
    public TrailRenderer trail;

    public GameObject hedgehog;
    public GameObject werehog;
    public GameObject skateboard;
    [Space]
    public float rotation;
    [Space]
    public float rotSpd;
    public float spinSpeed;

    [Space]
    public float walkingSpeed;
    public float runningSpeed;
    public float skatingSpeed;
    public float maxSpeed;
    public float boostSpeed;
    
    public float currentSpeed;
    public float boostingSpeed;
    public float momentumSpeed;
    public float spindashingSpeed;

    private float hori;
    private float vert;
    private float velo;
    private Vector3 locVel;

    public Vector2 ray;

    [Space]
    public float acceleration;
    public float deceleration;

    [Space]
    public float baseJump;
    public float jumpAmount;
    public float jumpTime;
    public float jumpingTime;

    [Space]
    public float baseSpindash;
    public float spinDashAccel;
    public float spindashTime;
    public float spindashTimer;
    public bool spindashPrepping;
    private bool spindashing;

    [Space]
    public bool running;
    public bool grounded;
    public bool skating;
    public bool canJump;
    public bool isJumping;
    public bool canDash;
    public bool canHome;
    private bool isBoosting;
    private bool isStomping;
    public float coyoteTime;
    private float coyoteTimer;


    [Space]
    public float darkness;
    public float maxDarkness;

    public MeshRenderer body;
    public Material normal;
    public Material glowing;

    private float camAng;
    private float joyDir;
    private float desAng;
    private Quaternion old;
    private Quaternion des;

    [Space]
    public LayerMask groundMask;

    private Vector2 moveInput;

    private Transform hedgehogContainer;
    private Transform werehogContainer;

    public float groundNormalAngle;
    public Vector3 forwardVector;


    public float fullSpeed;
    public float maxFullSpeed;

    public float tempSpeed;

    public float extraSpeed;

    public Homing Homing;
    public Attack SpinAttack;
    public Attack StompAttack;
    public Attack BoostAttack;

    public static PlayerMovement Instance;

    public enum States{

        werehog,
        running,
        jumping,
        falling,
        spindashing,
        skating,

    }

    #endregion

    private void Awake() {
        // Set in Awake so that the Start methods of other components, such as Homing, can already
        // read it.
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

        // Darkness carries over through PlayerPrefs, and with no saved value it starts at 0.
        darkness = PlayerPrefs.GetFloat("darkness");

        hedgehog.SetActive(true);
        werehog.SetActive(false);
        
        // Cap for fullSpeed, for example maxSpeed 40 and boostSpeed 30 give 40 + 30 + 60 = 130, so
        // that running, boost and slope momentum (itself capped at 1.5 x maxSpeed) can stack.
        maxFullSpeed = maxSpeed + boostSpeed + (maxSpeed * 1.5f);
        rb = GetComponent<Rigidbody>();
        trans = GetComponent<Transform>();
        hedgehogContainer = hedgehog.GetComponent<Transform>();
        werehogContainer = werehog.GetComponent<Transform>();

        running = true;

    }

    private void FixedUpdate()
    {
        //if holding jump and can jump
        if(jumpingTime > 0)
        {

            // While the jump button is held, each step adds jumpAmount upward until jumpingTime
            // runs out, so a longer hold gives a higher jump, up to jumpTime.
            jumpingTime -= Time.deltaTime;
            rb.velocity += Vector3.up * jumpAmount;
            
        }
        
        forwardVector = transform.forward;

        //raycast grounded
        RaycastHit hit;
        if(!skating){
            grounded = Physics.Raycast(trans.position, Vector3.down, out hit, ray.y, groundMask);
        }else{
            grounded = Physics.Raycast(trans.position, Vector3.down, out hit, ray.x, groundMask);
        }
        // Angle between the ground normal and the flattened forward direction, minus 90: flat
        // ground gives 0, uphill ahead is positive and a 20-degree downhill gives -20. It is only
        // used when grounded.
        groundNormalAngle = Vector3.Angle(hit.normal, new Vector3(forwardVector.x, 0, forwardVector.z)) - 90;

        //grounded stuff, not while a jump still rises from the ground
        if(grounded && !isJumping){
            canJump = true;
            canHome = false;
            canDash = true;
            isStomping = false;
            coyoteTimer = coyoteTime;
        }else{
            coyoteTimer -= Time.deltaTime;
        }

        //coyote time func
        if(coyoteTimer <= 0){
        // Once coyoteTime has run out after leaving the ground, jumping is disabled; until then a
        // jump still works just after running off an edge.
        canJump = false;
        }

        //false if jumping and grounded
        if(jumpingTime <= 0 && grounded){
            // isJumping clears only after the hold time has ended and the player is on the ground
            // again, which re-enables the ground reset above on the next step.
            isJumping = false;
        }

        //camera angle
        camAng = cam.eulerAngles.y;
        // Stick direction in degrees (0 for stick up, 90 for right); added to the camera yaw, it
        // gives the world heading to face.
        joyDir = Mathf.Atan2(moveInput.x, moveInput.y) * 180 / Mathf.PI;
        desAng = camAng + joyDir;

        //Skateboard func
        if(skating){
            
            // On the board, speed builds every step even without stick input, capped at 1.5 x
            // maxSpeed.
            currentSpeed += acceleration;

            if(currentSpeed >= maxSpeed * 1.5f){
                currentSpeed = maxSpeed * 1.5f;
            }

        }

        //Recover home ability, until the air dash is spent
        if(running && !skating && !grounded && canDash){
            canHome = true;
        }

        //Only show spindash charge if above base speed
        if(fullSpeed <= baseSpindash && !spindashPrepping){
            spindashing = false;
        }

        //Apply Velocity
        Vector3 worldVel = transform.TransformDirection(locVel);
        Vector3 velocity = new Vector3(worldVel.x, rb.velocity.y, worldVel.z);
        rb.velocity = velocity;

        //Slerp Character to surface and direction of stick
        old = trans.rotation;
        if(spindashPrepping){

            // While charging a spindash, forward motion stops.
            locVel = new Vector3(0, rb.velocity.y, 0);

            if(spindashTimer > 0){

                spindashingSpeed += spinDashAccel;
                spindashTimer -= Time.deltaTime;

            }

            // tempSpeed starts as the fullSpeed at the moment charging began and drains at three
            // times deceleration per step, never going below 0.
            tempSpeed -= deceleration * 3;

            if(tempSpeed <= 0){
                tempSpeed = 0;
            }

        }else{
            // Forward speed goes on local z; tempSpeed is zeroed when the spindash is released, so
            // it adds nothing after a dash.
            locVel = new Vector3(0, rb.velocity.y, fullSpeed + tempSpeed + extraSpeed);
        }

        if(spindashing || isJumping){
            
            if(!skating){
                // While spinning on foot, the hedgehog model rolls spinSpeed degrees per step and
                // uses the glowing material; otherwise its rotation and material are reset.
                hedgehogContainer.Rotate(Vector3.right * spinSpeed);
                body.material = glowing;
            }

        }else{
            hedgehogContainer.rotation = default(Quaternion);
            body.material = normal;
        }

        if(isBoosting){
            if(!spindashPrepping){
                // Boost ramps up by a ninth of boostSpeed per step, for example 30 / 9 = 3.33, so
                // it reaches full boost in nine steps.
                boostingSpeed += boostSpeed / 9;
            }
            if(boostingSpeed >= boostSpeed){
            boostingSpeed = boostSpeed;
            }
        }else{

            if(!spindashPrepping){
                if(grounded){
                    // Without boost, boostingSpeed decays by deceleration / 9 on the ground while
                    // moving, by full deceleration on the ground with no input, and by
                    // deceleration / 30 in the air. It never goes below 0 and does not decay while
                    // charging.
                    if(velo > 0){
                        boostingSpeed -= deceleration / 9;
                    }else{
                        boostingSpeed -= deceleration;
                    }
                }else{
                    boostingSpeed -= deceleration / 30;
                }
                if(boostingSpeed <= 0){
                boostingSpeed = 0;
                }
            }
        }

        if(velo > 0){
            if(running || skating){

                if(!spindashPrepping){
                    // Each step adds acceleration, and above maxSpeed deceleration is also
                    // subtracted, so extra speed from dashes drifts back toward maxSpeed when
                    // deceleration exceeds acceleration; maxFullSpeed is the hard cap.
                    currentSpeed += acceleration;
                }
                if(currentSpeed >= maxSpeed){
                    currentSpeed -= deceleration;
                }
                if(currentSpeed >= maxFullSpeed){
                currentSpeed = maxFullSpeed;
                }

                if(groundNormalAngle < 0 && grounded){
                    if(!spindashPrepping){
                        // Downhill slopes build momentum, for example a -20 slope adds 20 / 50 =
                        // 0.4 per step, capped at 1.5 x maxSpeed.
                        momentumSpeed -= groundNormalAngle / 50;
                    }
                    if(momentumSpeed >= maxSpeed * 1.5f){
                        momentumSpeed = maxSpeed * 1.5f;
                    }
                }
                
            }else{
                // In werehog form with input, currentSpeed is set each step to 0.75 x
                // runningSpeed, replacing any speed added earlier.
                currentSpeed = runningSpeed * 0.75f;
            }
        }else{
            // With no input and no charge, momentum and speed decay by full deceleration on the
            // ground and by a thirtieth of it in the air. On the board, currentSpeed is left to
            // the board's own ramp.
            if(!spindashPrepping){

            if(grounded){

                momentumSpeed -= deceleration;
                if(!skating){
                    currentSpeed -= deceleration;
                }

            }else{

                momentumSpeed -= deceleration / 30;
                if(!skating){
                    currentSpeed -= deceleration / 30;
                }

            }

            if(currentSpeed <= 0){
                currentSpeed = 0;
            }

            if(momentumSpeed <= 0){
                momentumSpeed = 0;
            }
            }
        }

        // Rotation only changes while something drives movement. On the ground it pitches to the
        // slope at rotSpd; in the air it stays level and turns at half that rate.
        if(velo > 0 || isBoosting || spindashing || skating){

            if(grounded){

                des = Quaternion.Euler(-groundNormalAngle, desAng, 0);

                // The slerp fraction is deltaTime * rotSpd, for example 0.02 * 10 = 0.2 of the
                // remaining turn each step.
                rb.rotation = Quaternion.Slerp(old, des, Time.deltaTime * rotSpd);

            }else{

                des = Quaternion.Euler(0, desAng, 0);

                rb.rotation = Quaternion.Slerp(old, des, Time.deltaTime * rotSpd / 2);

            }

        }

        if(skating){
            // On the board, velo is cleared so the walking term below adds nothing until OnMove
            // sets it again; steering still uses moveInput through desAng.
            velo = 0;
        }

        // Combined forward speed for the next step, for example full stick (velo 1) with
        // runningSpeed 20, currentSpeed 30, boost 10 and momentum 5 gives 65, clamped to the range
        // 0 to maxFullSpeed.
        fullSpeed = Mathf.Clamp(velo * runningSpeed + currentSpeed + boostingSpeed + momentumSpeed, 0 , maxFullSpeed);

    }

    public void OnJump(InputAction.CallbackContext ctx){

        if(ctx.performed){
            //If can jump jump
            if(canJump && !spindashPrepping){

                spindashing = false;
                isJumping = true;
                jumpingTime = jumpTime;
                
                // When falling, the downward velocity is cancelled first, so the jump always
                // starts at baseJump upward; for example vy -12 becomes 0 + baseJump.
                if(rb.velocity.y < 0){
                    rb.velocity += Vector3.down * rb.velocity.y + Vector3.up * baseJump;
                }else{
                    rb.velocity += Vector3.up * baseJump;
                }

                canJump = false;
                // Zeroing the coyote timer keeps canJump false until the ground reset in
                // FixedUpdate runs again.
                coyoteTimer = 0;

            }

            //Else if can home and running Homing attack
            else if(canHome && running){

                Debug.Log("Homing initiated");

                if(Homing.homeable.Count > 0){

                    Debug.Log("Found target");

                    // The first candidate is the earliest one to have entered the homing trigger
                    // that is still listed.
                    Transform tgt = Homing.homeable[0];

                    // The target is disabled and the player is placed on it with an upward bounce
                    // of 1.25 x baseJump; the tag rewards match Attack (an enemy adds 1 darkness,
                    // a box gives 5 rings).
                    tgt.gameObject.SetActive(false);

                    trans.position = tgt.position;

                    rb.velocity += Vector3.up * baseJump * 1.25f;

                    if(tgt.gameObject.CompareTag("Enemy")){
                        darkness += 1;
                    }

                    if(tgt.gameObject.CompareTag("Box")){
                        Rings.Instance.ChangeRings(5);
                    }

                    // Removed here because disabling the target does not send Homing an
                    // OnTriggerExit.
                    Homing.RemoveHomeable(tgt);

                }else{

                    Debug.Log("No target found");

                    // With no target, the press becomes an air dash: it adds 45 to currentSpeed,
                    // cancels vertical velocity, and spends canHome and canDash until landing.
                    currentSpeed += 45f;
                    rb.velocity += Vector3.down * rb.velocity.y;
                    canHome = false;
                    canDash = false;

                }

            }else if(!isJumping){

                Debug.Log("Homing not initiated");

            }

        }
        if(ctx.canceled){

            // Releasing jump ends the held lift early, giving a shorter jump.
            jumpingTime = 0;

        }

    }

    public void OnMove(InputAction.CallbackContext input){

        moveInput = input.ReadValue<Vector2>();

        if(!isStomping){
            // velo is the stick strength |x| + |y| clamped to the range 0 to 1, so (0.5, 0.5)
            // gives 1. During a stomp the previous value is kept.
            velo = Mathf.Clamp(Mathf.Abs(moveInput.x) + Mathf.Abs(moveInput.y), 0, 1);
        }

    }

    public void OnBoost(InputAction.CallbackContext context){

        if(context.performed){

            if(running && !skating && !isStomping){
                // The hedgehog boost lasts while the button is held: FixedUpdate ramps
                // boostingSpeed, and the trail and boost hitbox stay on until release.
                isBoosting = true;
                trail.enabled = true;
                BoostAttack.gameObject.SetActive(true);
            }
            if(!running && !skating){
                // In werehog form, a press instead gives a single 54 to currentSpeed.
                currentSpeed += 54;
            }

        }

        if(context.canceled){

            isBoosting = false;
            trail.enabled = false;
            BoostAttack.gameObject.SetActive(false);

        }

    }

    public void OnSpindash(InputAction.CallbackContext ctx){
        if(ctx.performed){

                if(running && !skating){

                    if(grounded){
            
                        // A grounded press starts a charge: the current speed moves to tempSpeed
                        // to drain, and spindashingSpeed grows from baseSpindash by spinDashAccel
                        // per step for spindashTime.
                        tempSpeed = fullSpeed;
                        spindashPrepping = true;
                        spindashTimer = spindashTime;
                        spindashing = true;
                        spindashingSpeed = baseSpindash;

                    }else{

                        // In the air the same button stomps. All speed terms are zeroed, 72 is
                        // added downward, and isStomping blocks move input, boost and form
                        // switching. FixedUpdate clears the stomp on landing.
                        isStomping = true;
                        StartCoroutine("Stomp");
                        isJumping = false;
                        currentSpeed = 0;
                        boostingSpeed = 0;
                        momentumSpeed = 0;
                        rb.velocity += Vector3.down * 72;

                    }
            }

            if(!running && !skating){

                StartCoroutine("WerehogSpin");

            }
        }

        if(ctx.canceled){

            if(running && !skating && grounded){

                tempSpeed = 0;
                // The charge is added to currentSpeed on release, for example 60 on top of 20
                // gives 80 before the fullSpeed clamp.
                currentSpeed += spindashingSpeed;
                spindashPrepping = false;
                spindashingSpeed = 0;

            }

        }

    }

    public void OnWerehog(){

        // The form toggles only while darkness is above 0 and no stomp is active; otherwise the
        // hedgehog form is forced. The homing trigger is active only in hedgehog form.
        if(darkness > 0 && !isStomping){
            running = !running;
        }else{
            running = true;
        }

        Homing.gameObject.SetActive(running);
        
        hedgehog.SetActive(running);
        werehog.SetActive(!running);

    }

    #region Skating

    public void OnSkateboard(){

        // Toggling the board from the ground gives a hop of 1.25 x baseJump. In hedgehog form this
        // counts as a jump, so canJump stays off until landing.
        if(canJump && !isJumping && !isStomping){
            rb.velocity += Vector3.up * baseJump * 1.25f;
            
            if(running){
                isJumping = true;
                canJump = false;
            }

        }

        skating = !skating;
        skateboard.SetActive(skating);

    }

    #endregion

    IEnumerator WerehogSpin(){

        // Each spin costs 5 darkness. For half a second the werehog is widened by 4 on x and turns
        // 137.5 degrees per frame with the spin hitbox on.
        darkness -= 5;
        werehog.transform.localScale += Vector3.right * 4;
        SpinAttack.gameObject.SetActive(true);

        float spinTime = .5f;
        while(spinTime > 0){
            werehog.transform.Rotate(Vector3.up * 137.5f);
            spinTime -= Time.deltaTime;
            // Vertical velocity is cancelled every frame, so the werehog hangs in the air while
            // spinning.
            rb.velocity += Vector3.down * rb.velocity.y;
            yield return null;
        }
        
        SpinAttack.gameObject.SetActive(false);
        werehog.transform.localScale = Vector3.one;
        werehog.transform.rotation = default(Quaternion);
        // When darkness is used up, it is clamped to 0, and OnWerehog, finding no darkness, forces
        // the hedgehog form back.
        if(darkness <= 0){
            darkness = 0;
            OnWerehog();
            werehog.SetActive(false);
        }

    }

     IEnumerator Stomp(){

         StompAttack.gameObject.SetActive(true);
         // The stomp hitbox stays on until FixedUpdate clears isStomping on landing.
         while(isStomping){
             yield return null;
         }
         StompAttack.gameObject.SetActive(false);

     }
}
