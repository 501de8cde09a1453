/*
 * Drives one dart from aiming to rest through a small state machine. A throw starts with
 * InitForThrow, which parks the body as kinematic with collisions off. After that, either
 * LaunchWithPhysics hands the dart to the rigidbody, or LaunchWithAnimation flies a scripted arc
 * that stops 85% of the way and then finishes with a straight physics shot at the target. Board
 * contacts ask DartboardController what the tip struck, and the dart then sticks, bounces out or
 * keeps flying; floor contact ends in LandedOnFloor. ConfigureDartForThrowingWithComponents must
 * run first, because most methods read the tip, barrel and flight children it caches.
 */
using System;
using UnityEngine;

public class Dart : MonoBehaviour
{
    /// <summary>
    /// Wait and Aim are the states HasLaunched treats as not launched. StuckInBoard and
    /// LandedOnFloor are the at-rest states. FlyAnimFinished lasts only inside FlightAnimFinished,
    /// because FireAtBoard moves the dart on to FlyPhysics in the same call.
    /// </summary>
    public enum eDartState
    {
        Wait,
        Aim,
        FlyPhysics,
        FlyAnim,
        FlyAnimFinished,
        StuckInBoard,
        BounceOut,
        LandedOnFloor
    }

    /// <summary>
    /// Cap given to Rigidbody.maxAngularVelocity on a physics launch, so it is in radians per
    /// second; it is set before the torque is added so that the torque is limited by it.
    /// </summary>
    private const float maxSpinSpeedRad = 36.651917f;

    [HideInInspector]
    public Rigidbody rigidBody;

    GameObject tip, barrel, flight;
    CapsuleCollider tipCollider, barrelCollider, flightCollider;
    DartboardController dartboard;

    eDartState state = eDartState.Wait;

    AudioSource boardHitSource, wireHitSource, barrelClashSource, flightClashSource;
    /// <summary>
    /// Degrees per second that FixedUpdate adds to the flight child's local z rotation while
    /// flying. Zero turns the visual spin off.
    /// </summary>
    float spinSpeed;

    // fly anim data
    Vector3 startPos, finishPos;
    /// <summary>
    /// Apex height of the animated arc: 5 units above the midpoint between the start and finish
    /// heights.
    /// </summary>
    float midYPos;
    Quaternion startRotation, finishRotation;
    float animDuration;
    /// <summary>
    /// Seconds elapsed in the animated flight, measured against animDuration.
    /// </summary>
    float animTimePos;

    /// <summary>
    /// World point the tip aims at, including any error. FlightAnimFinished reads it again when the
    /// animation hands over to physics.
    /// </summary>
    Vector3 trueTargetPoint;

    public eDartState State { get { return state; } }

    public static GameObject CreateInstance()
    {
        // Loads and instantiates the prefab on each call. The new dart still needs
        // ConfigureDartForThrowingWithComponents and then InitForThrow before it can be thrown.
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Dart"));
    }

    #region Init 

    void Awake()
    {
        rigidBody = GetComponent<Rigidbody>();

        // Each source is matched by its clip's name. A source whose clip has another name is
        // ignored, and a name with no matching source leaves its field null.
        AudioSource [] sounds = GetComponents<AudioSource>();
        foreach (AudioSource sound in sounds)
        {
            if (sound.clip.name.Equals("board_hit"))
            {
                boardHitSource = sound;
            }

            else if (sound.clip.name.Equals("wire_hit"))
            {
                wireHitSource = sound;
            }

            else if (sound.clip.name.Equals("barrel_clash"))
            {
                barrelClashSource = sound;
            }

            else if (sound.clip.name.Equals("flight_clash"))
            {
                flightClashSource = sound;
            }
        }

		// Set components for action replay
		BullsiActionReplayObject bullsiScript = this.GetComponent<BullsiActionReplayObject>();
		// The instance ID string gives the replay component an identifier that differs for each
		// live object.
		bullsiScript.identifier = this.GetInstanceID().ToString();
    }

    /// <summary>
    /// Children are looked up by tag after the builder runs, so the built hierarchy needs objects
    /// tagged Tip, Barrel and Flight, each carrying a CapsuleCollider.
    /// </summary>
    public void ConfigureDartForThrowingWithComponents(Bullsi.DartConfig config)
    {
        // Build the dart components from the config, including the hierarchy config
        DartBuilder.BuildDart(config, this.gameObject, true);

        tip = this.gameObject.FindChildWithTag("Tip", true);
        barrel = this.gameObject.FindChildWithTag("Barrel", true);
        flight = this.gameObject.FindChildWithTag("Flight", true);

        tipCollider = tip.GetComponent<CapsuleCollider>();
        barrelCollider = barrel.GetComponent<CapsuleCollider>();
        flightCollider = flight.GetComponent<CapsuleCollider>();
    }
    #endregion 

    void FixedUpdate()
    {
        // The animation is stepped on the physics clock, so the handover to physics in
        // UpdateFlightAnim happens on a physics step.
        if (state == eDartState.FlyAnim) {
            UpdateFlightAnim(Time.fixedDeltaTime);
        }

        // Spin is only visual: the flight child turns about its local z axis in both flight modes.
        // The Epsilon test skips this once spinSpeed has been set to zero.
        if ((state == eDartState.FlyPhysics || state == eDartState.FlyAnim) && Mathf.Abs(spinSpeed) > Mathf.Epsilon) {
            //make the flight spin around the shaft
            float angle = flight.transform.localRotation.eulerAngles.z;
            // For example, spinSpeed -1100 with a 0.02 s step turns the flight by -22 degrees per
            // step.
            angle += spinSpeed * Time.fixedDeltaTime;
            flight.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }

    #region Launch / Flight 

    /// <summary>
    /// Resets the dart to its parent's origin with the body kinematic and collisions off, so aiming
    /// code can move it freely. The board passed in is kept for the later plane and collision
    /// tests.
    /// </summary>
    public void InitForThrow(DartboardController board)
    {
        dartboard = board;

        state = eDartState.Aim;

        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        flight.transform.localRotation = Quaternion.identity;

        rigidBody.isKinematic = true;
        rigidBody.useGravity = false;
        rigidBody.detectCollisions = false;

        // The tip collides solidly while the flight stays a trigger, so flight contacts reach
        // OnTriggerEnter until BounceOut makes the flight solid.
        tipCollider.enabled = true;
        tipCollider.isTrigger = false;
        flightCollider.isTrigger = true;

        rigidBody.velocity = Vector3.zero;
        rigidBody.angularVelocity = Vector3.zero;
        spinSpeed = 0;
    }

    /// <summary>
    /// Both vectors are applied as VelocityChange after the velocities are zeroed, so the result
    /// matches the given values whatever the mass.
    /// </summary>
    public void LaunchWithPhysics(Vector3 velocity, Vector3 angularVel)
    {
        state = eDartState.FlyPhysics;

        rigidBody.isKinematic = false;
        rigidBody.useGravity = true;
        rigidBody.detectCollisions = true;

        rigidBody.velocity = Vector3.zero;
        rigidBody.maxAngularVelocity = maxSpinSpeedRad;
        rigidBody.angularVelocity = Vector3.zero;

        rigidBody.AddForce(velocity, ForceMode.VelocityChange);
        rigidBody.AddTorque(angularVel, ForceMode.VelocityChange);

        // Random visual spin taken between -1080 and -1170 degrees per second. It is separate from
        // the rigidbody's angular velocity.
        spinSpeed = UnityEngine.Random.Range(-1080f, -1170f);
    }

    public void LaunchWithAnimation(Vector3 targetPoint)
    {
        LaunchWithAnimation(targetPoint, Vector3.zero);
    }

    /// <summary>
    /// The face rotation negates the dart's current pitch and keeps its yaw and roll. For example,
    /// an Euler x of 350 becomes -350, which is the same as 10.
    /// </summary>
    public void LaunchWithAnimation(Vector3 targetPoint, Vector3 targetError)
    {
        trueTargetPoint = targetPoint + targetError;
        Vector3 faceRotation = transform.rotation.eulerAngles;
        faceRotation.x *= -1;
        Quaternion faceQuaternion = Quaternion.Euler(faceRotation);

        // Places the dart's origin so that, under the face rotation, its tip point lands on the
        // target.
        Vector3 targetPos = DartPositionForTipPointPosition(trueTargetPoint, faceQuaternion);
        AnimateThrow(targetPos, faceQuaternion);
    }

    void AnimateThrow(Vector3 targetPos, Quaternion targetRotation)
    {
        startPos = transform.position;
        finishPos = targetPos;
        midYPos = Mathf.Lerp(startPos.y, finishPos.y, 0.5f) + 5f;
        startRotation = transform.rotation;
        finishRotation = targetRotation;

        spinSpeed = UnityEngine.Random.Range(-1080f, -1170f);

        // Duration grows with target height: y 100 gives 0.45 + 0.07 = 0.52 s. The Max keeps the
        // flight at 0.2 s or more; for example, y -500 gives 0.1, which is raised to 0.2.
        animDuration = 0.45f + 0.0007f * targetPos.y;

        animDuration = Mathf.Max(animDuration, .2f);

        animTimePos = 0f;
        state = eDartState.FlyAnim;
    }

    /// <summary>
    /// x and z move along a straight line, y follows a quarter-sine rise to midYPos and then a
    /// quarter-cosine fall, and rotation is slerped. Progress is capped at 0.85, so the animation
    /// stops short of finishPos.
    /// </summary>
    void UpdateFlightAnim(float deltaTime)
    {
        //stop short of dartboard
        float clampValue = .85f;

        animTimePos += deltaTime;
        // Example: with a duration of 0.5 s, 0.3 s elapsed gives 0.6, and anything past 0.425 s is
        // clamped to 0.85.
        float progress = Mathf.Clamp(animTimePos / animDuration, 0, clampValue);

        //lerp across
        Vector3 newPos = Vector3.Lerp(startPos, finishPos, progress);

        //tween along the y-axis
        if (progress < .5f)
        {
            // First half is an ease-out from the start height to the apex. Progress 0.25 gives sin
            // 45°, about 0.71 of the rise.
            float miniProgress = progress * 2f;
            miniProgress = Mathf.Sin(miniProgress * Mathf.Deg2Rad * 90);
            newPos.y = Mathf.Lerp(startPos.y, midYPos, miniProgress);
        }
        else
        {
            // Second half is an ease-in from the apex toward the finish height. At the 0.85 cap
            // this is 1 - cos 63°, about 0.55, so y stops a little over halfway down.
            float miniProgress = (progress - 0.5f) * 2f;
            miniProgress = 1 - Mathf.Cos(miniProgress * Mathf.Deg2Rad * 90);
            newPos.y = Mathf.Lerp(midYPos, finishPos.y, miniProgress);
        }
        transform.position = newPos;

        transform.rotation = Quaternion.Slerp(startRotation, finishRotation, progress);

        // The handover speed is the full path length divided by the full duration, that is, the
        // average speed of the whole animation.
        if (progress >= clampValue) {
            //launch it with the runout speed to snap to the dartboard
            float speed = (finishPos - startPos).magnitude / (animDuration);
            FlightAnimFinished(speed);
        }
    }

    /// <summary>
    /// Aims from the current position toward the origin position that would put the tip on
    /// trueTargetPoint along the current forward direction, then fires at the given speed.
    /// </summary>
    public void FlightAnimFinished(float speed)
    {
        state = eDartState.FlyAnimFinished;

        Vector3 tipPointPos = DartPositionForTipPointPosition(trueTargetPoint, transform.forward);
        Vector3 dir = (tipPointPos - transform.position).normalized;
        Vector3 velocity = dir * speed;
        FireAtBoard(velocity);
    }

    /// <summary>
    /// Gravity stays off so the dart travels straight. OnCollisionEnter switches gravity back on at
    /// the first contact in FlyPhysics.
    /// </summary>
    public void FireAtBoard(Vector3 velocity)
    {
        state = eDartState.FlyPhysics;

        rigidBody.isKinematic = false;
        rigidBody.useGravity = false;
        rigidBody.detectCollisions = true;

        rigidBody.velocity = Vector3.zero;
        rigidBody.angularVelocity = Vector3.zero;
        rigidBody.AddForce(velocity, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Freezes the dart and seats it. The tip ray is intersected with the board face plane, the
    /// origin is placed so the tip point sits on that plane, and the dart is then pushed on by a
    /// fraction of tipLength.
    /// </summary>
    public void StickInBoard(float tipDepthPercent)
    {
        // The depth is clamped to 0.2–0.8 of tipLength. For example, a tip length of 1 and a value
        // of 0.35 sink the dart 0.35 along the tip direction.
        tipDepthPercent = Mathf.Clamp(tipDepthPercent, 0.2f, 0.8f);
        state = eDartState.StuckInBoard;

        rigidBody.isKinematic = true;
        // With the tip collider off, the stuck dart's tip gives no further contacts.
        tipCollider.enabled = false;

        rigidBody.velocity = Vector3.zero;
        rigidBody.angularVelocity = Vector3.zero;
        spinSpeed = 0;

        Vector3 tipDir = tip.transform.forward;
        //do intersection with the dartboard plane
        Plane dartboardFace = new Plane(dartboard.transform.forward, dartboard.FaceZPos);
        Ray dartRay = new Ray(tipPointPosition, tipDir);
        float rayDistance = 0;
        dartboardFace.Raycast(dartRay, out rayDistance);
        Vector3 intersection = dartRay.GetPoint(rayDistance);
        transform.position = DartPositionForTipPointPosition(intersection, tipDir);

        //restrict to length of tip + portion of barrel
        float moveDist = tipDepthPercent * tipLength;

        transform.position += tipDir * moveDist;
    }

    /// <summary>
    /// Returns the dart to gravity with a fixed angular velocity change of -10 about x. The flight
    /// becomes solid so it can knock against other darts.
    /// </summary>
    void BounceOut()
    {
        state = eDartState.BounceOut;

        rigidBody.isKinematic = false;
        rigidBody.detectCollisions = true;
        rigidBody.useGravity = true;
        spinSpeed = 0;

        rigidBody.AddTorque(-10, 0, 0, ForceMode.VelocityChange);

        flightCollider.isTrigger = false;
    }

    /// <summary>
    /// Final state: the body is kinematic with collisions off, so no further contacts arrive.
    /// </summary>
    void LandedOnFloor()
    {
        state = eDartState.LandedOnFloor;
        rigidBody.isKinematic = true;
        rigidBody.detectCollisions = false;
        spinSpeed = 0;
    }

    #endregion 

    #region Collisions 

    /// <summary>
    /// Only flying or bouncing darts react here. Each tag check below runs on its own, so one
    /// contact can trigger several of them.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (state != eDartState.FlyPhysics && state != eDartState.FlyAnim && state != eDartState.BounceOut) {
            return;
        }

        if (state == eDartState.FlyPhysics) {
            // A dart fired by FireAtBoard flies without gravity, and this turns gravity back on at
            // its first contact.
            rigidBody.useGravity = true;
        }

        // The board is processed only in FlyPhysics, so a bouncing dart that hits the board again
        // only makes sounds.
        if (collision.collider.CompareTag("Dartboard") && state == eDartState.FlyPhysics) {
            ProcessDartboardCollision();
        }

        if (collision.collider.CompareTag("Floor")) {
            LandedOnFloor();
        }

        if (collision.collider.CompareTag("Flight")) {
            // Volume scales with the squared speed: speed 20 gives 400/1000 = 0.4. The flight
            // volume is clamped to 0..1.
            PlayFlightClashSFX(Mathf.Clamp01(rigidBody.velocity.sqrMagnitude / 1000f));
        }

        if (collision.collider.CompareTag("Barrel")) {
            PlayBarrelClashSFX(rigidBody.velocity.sqrMagnitude / 1000f);
        }
    }

    /// <summary>
    /// Catches contacts with trigger colliders, such as a dart's flight while it is still a
    /// trigger, for clash sounds.
    /// </summary>
    void OnTriggerEnter(Collider otherCollider)
    {
        if (state != eDartState.FlyAnim && state != eDartState.FlyPhysics && state != eDartState.BounceOut) {
            return;
        }

        if (otherCollider.CompareTag("Flight")) {
            PlayFlightClashSFX(rigidBody.velocity.sqrMagnitude / 1000f);
        }

        if (otherCollider.CompareTag("Barrel")) {
            PlayBarrelClashSFX(rigidBody.velocity.sqrMagnitude / 1000f);
        }

    }

    /// <summary>
    /// Casts from the tip point along the tip's forward to the board face plane. It reports a hit
    /// only when the plane is no more than twice the tip length ahead, and returns the world point,
    /// whose z is dropped when it is passed on as a Vector2.
    /// </summary>
    public bool IsTipIntersectingDartboardFace(out Vector3 intersectionPoint)
    {
        Vector3 tipDir = tip.transform.forward;
        Plane dartboardFace = new Plane(dartboard.transform.forward, dartboard.FaceZPos);
        Ray tipRay = new Ray(tipPointPosition, tipDir);

        float tipDistance = 0;
        dartboardFace.Raycast(tipRay, out tipDistance);

        if (tipDistance > tipCollider.height * 2f) {
            intersectionPoint = Vector3.zero;
            return false;
        }

        intersectionPoint = tipRay.GetPoint(tipDistance);
        return true;
    }

    /// <summary>
    /// Uses the board's adjustment to shift the dart by the wire overlap. Wire points and misses
    /// bounce out, wire edges play a sound and then go through the bristle decision, and plain
    /// bristle goes straight to it.
    /// </summary>
    void ProcessDartboardCollision()
    {
        Vector3 intersectionPoint;
        if (!IsTipIntersectingDartboardFace(out intersectionPoint)) {
            return;
        }

        Vector2 adjustment = Vector2.zero;
        eDartboardCollision collision = dartboard.CollisionAtPoint(intersectionPoint, tipCollider.radius, out adjustment);
        // Only x and y shift. MovePosition takes effect on the next physics step.
        rigidBody.MovePosition(transform.position + new Vector3(adjustment.x, adjustment.y));

        if (collision == eDartboardCollision.WirePoint) {
            PlayWireHitSFX();
            BounceOut();
        }else if (collision == eDartboardCollision.WireEdge) {
            PlayWireHitSFX();
            ProcessBristleCollision();
        }else if (collision == eDartboardCollision.Bristle) {
            ProcessBristleCollision();
        }else if (collision == eDartboardCollision.OutsideBoard) {
            PlayWireHitSFX();
            BounceOut();
        }
    }

    /// <summary>
    /// dot is the cosine between the dart's forward and the direction into the board, and equals 1
    /// for a dead-straight hit. product is negative when the velocity along forward and that
    /// alignment have opposite signs, for example when the dart is moving backward.
    /// </summary>
    void ProcessBristleCollision()
    {
        float dot = Vector3.Dot(transform.forward, -dartboard.transform.forward);
        Vector3 force = Vector3.Project(rigidBody.velocity, transform.forward);
        float dist = Vector3.Dot(force, transform.forward);
        float product = dist * dot;

        if ((product) < 0) {
            //force is behind dart trajectory - hitting wire behind bristles
            return;//wait for events to handle it
        }

        // A level or downward-pointing dart sticks when it is within about 49° of straight (cos
        // 0.65). An upward-pointing dart sticks only within about 18° (cos 0.95).
        float minimumDot = 0;
        if (transform.forward.y <= 0f) {
            minimumDot = .65f;
        }else {
            minimumDot = .95f;
        }

        if (dot >= minimumDot) {
            // 0.3–0.4 lies inside the 0.2–0.8 clamp in StickInBoard, so it passes through
            // unchanged.
            float tipDepthPercent = UnityEngine.Random.Range(0.3f, 0.4f);
            StickInBoard(tipDepthPercent);
            PlayBoardHitSFX();
        }else {
            BounceOut();
            // Clash sounds play at full volume on a glancing bounce.
            PlayBarrelClashSFX(1);
            PlayFlightClashSFX(1);
        }
    }

    #endregion 

    #region States 

    /// <summary>
    /// True from any flight state onward, including both resting states.
    /// </summary>
    public bool HasLaunched()
    {
        if (state == eDartState.Wait) {
            return false;
        }

        if (state == eDartState.Aim) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True once the throw has resolved: stuck, bouncing out or on the floor. The floor counts even
    /// if the dart never touched the board.
    /// </summary>
    public bool HasHitDartboard()
    {
        if (state == eDartState.StuckInBoard) {
            return true;
        }

        if (state == eDartState.BounceOut) {
            return true;
        }

        if (state == eDartState.LandedOnFloor) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A bouncing dart is still moving, so only StuckInBoard and LandedOnFloor count as at rest.
    /// </summary>
    public bool IsAtRest()
    {
        if (state == eDartState.StuckInBoard) {
            return true;
        }

        if (state == eDartState.LandedOnFloor) {
            return true;
        }

        return false;
    }
    #endregion 


    #region Helper Methods 

    public GameObject Tip { get { return tip; } }

    /// <summary>
    /// Height of the tip's capsule collider in the collider's own units.
    /// </summary>
    public float tipLength { get { return tipCollider.height; } }

    /// <summary>
    /// Distance along local z from the dart origin to the tip point: the barrel and tip local z
    /// values plus the tip length. For example, 2 + 1 + 0.5 gives 3.5. Only z is kept, so x and y
    /// offsets are ignored.
    /// </summary>
    public float zOffsetToTipPoint
    {
        get {
            Vector3 point = Vector3.zero;
            point += barrel.transform.localPosition;
            point += tip.transform.localPosition;
            point += new Vector3(0, 0, tipLength);

            return point.z;
        }
    }

    /// <summary>
    /// World position of the tip point: zOffsetToTipPoint along the dart's forward from its origin.
    /// </summary>
    public Vector3 tipPointPosition { get { return transform.position + (zOffsetToTipPoint * transform.forward); } }

    /// <summary>
    /// Inverse of tipPointPosition for a given rotation: move to the tip point, rotate, then step
    /// back zOffsetToTipPoint along local z. With identity rotation and an offset of 3.5, a tip at
    /// (0,0,10) gives an origin at (0,0,6.5).
    /// </summary>
    public Vector3 DartPositionForTipPointPosition(Vector3 tipPointPosition, Quaternion targetRotation)
    {
        //find new dart position
        Matrix4x4 targetMatrix = Matrix4x4.TRS(tipPointPosition, Quaternion.identity, Vector3.one);
        targetMatrix *= Matrix4x4.TRS(Vector3.zero, targetRotation, Vector3.one);

        Vector3 zDistance = new Vector3(0, 0, zOffsetToTipPoint);
        Vector3 newDartPosition = targetMatrix.MultiplyPoint(-zDistance);

        return newDartPosition;
    }

    /// <summary>
    /// Same inverse along a direction. The step back scales with dir's length, so dir should be a
    /// unit vector.
    /// </summary>
    public Vector3 DartPositionForTipPointPosition(Vector3 tipPointPosition, Vector3 dir)
    {
        return tipPointPosition - (dir * zOffsetToTipPoint);
    }

    /// <summary>
    /// Each hit sound gets a random pitch within ±10% so repeats sound varied.
    /// </summary>
    void PlayBoardHitSFX()
    {
        boardHitSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        boardHitSource.Play();
    }

    void PlayWireHitSFX()
    {
        wireHitSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        wireHitSource.Play();
    }

    void PlayBarrelClashSFX(float volume)
    {
        barrelClashSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        barrelClashSource.volume = volume;
        barrelClashSource.Play();
    }

    void PlayFlightClashSFX(float volume)
    {
        flightClashSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        flightClashSource.volume = volume;
        flightClashSource.Play();
    }
    #endregion 

}
