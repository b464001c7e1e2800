/*
 * Sets one wheel's sideways friction every frame from the first matching mode: automatic
 * handbrake, manual handbrake, drift, slow start, or else a gradual return to the values read in
 * Start. After that, Update refreshes the mode flags for the next frame from ground slip, the
 * Space key and the G key. HandBrakerTrue and HandBrakerFalse set the handbrake flag directly,
 * though Space input also writes it.
 */
using UnityEngine;

[System.Serializable]
public class BrakePhysics : MonoBehaviour
{
    public WheelCollider Collider;
    [HideInInspector] public bool HandBraker;
    bool AutoHandBrake;
    float Mph;
    public GameObject Car;
    public bool HandBrakeBool;
    public bool AutoHandBrakeBool;
    public bool DriftBool;
    public bool StartSideBool;
    float SidewaysFrictionStiffness;
    float SidewaysFrictionAsymptoteValue;
    float Zaman;

    public virtual void Start ()
    {
        // Baseline friction is read once, before any mode changes it, and the recovery branch
        // eases back to these values.
        SidewaysFrictionStiffness = Collider.sidewaysFriction.stiffness;
        SidewaysFrictionAsymptoteValue = Collider.sidewaysFriction.asymptoteValue;
    }

    public virtual void Update ()
    {
        // Velocity magnitude times 2.6, compared with 30 in the slow-start branch.
        Mph = Car.GetComponent<Rigidbody> ().velocity.magnitude * 2.6f;
        if ((AutoHandBrake && AutoHandBrakeBool && !DriftBool))
        {
            // WheelFrictionCurve is a struct, so each branch edits a copy and assigns it back to
            // the collider.
            var sideFric = Collider.sidewaysFriction;
            sideFric.stiffness = 2;
            sideFric.asymptoteValue = 0.2f;
            Collider.sidewaysFriction = sideFric;
        }
        else
        {
            if ((HandBraker && HandBrakeBool && !DriftBool))
            {
                var sideFric = Collider.sidewaysFriction;
                sideFric.stiffness = 1;
                sideFric.asymptoteValue = 0.2f;
                Collider.sidewaysFriction = sideFric;
            }
            else
            {
                if (DriftBool)
                {
                    var sideFric = Collider.sidewaysFriction;
                    sideFric.asymptoteValue = 7;
                    sideFric.stiffness = 0.1f;
                    Collider.sidewaysFriction = sideFric;
                }
                else
                {
                    // Only stiffness changes here, so asymptote keeps whatever the previous mode
                    // left.
                    if ((StartSideBool && !(Mph >= 30)))
                    {
                        var sideFric = Collider.sidewaysFriction;
                        sideFric.stiffness = 1.5f;
                        Collider.sidewaysFriction = sideFric;
                    }
                    else
                    {
                        var sideFric = Collider.sidewaysFriction;
                        // Stiffness rises and asymptote falls by 3 per second, each clamped at the
                        // baseline; after drift (0.1) with a baseline stiffness of 1, stiffness
                        // recovers in about 0.3 s.
                        sideFric.stiffness = (Collider.sidewaysFriction.stiffness + (Time.deltaTime * 3));
                        Collider.sidewaysFriction = sideFric;
                        if ((Collider.sidewaysFriction.stiffness > SidewaysFrictionStiffness))
                        {
                            sideFric.stiffness = SidewaysFrictionStiffness;
                            Collider.sidewaysFriction = sideFric;
                        }

                        sideFric.asymptoteValue = (Collider.sidewaysFriction.asymptoteValue - (Time.deltaTime * 3));
                        Collider.sidewaysFriction = sideFric;
                        if ((Collider.sidewaysFriction.asymptoteValue < SidewaysFrictionAsymptoteValue))
                        {
                            sideFric.asymptoteValue = SidewaysFrictionAsymptoteValue;
                            Collider.sidewaysFriction = sideFric;
                        }
                    }
                }
            }
        }
        AutoHandBraker ();
        TrueFalseHandBrake ();
        TrueFalseDrift ();
    }

    public virtual void TrueFalseHandBrake ()
    {
        if (Input.GetKey (KeyCode.Space))
            HandBraker = true;
        // The flag stays true while Space is held and clears on the release frame.
        if (Input.GetKeyUp (KeyCode.Space))
            HandBraker = false;
    }

    public virtual void TrueFalseDrift ()
    {
        if (Input.GetKeyDown (KeyCode.G))
            DriftBool = !DriftBool ;
    }

    public virtual void AutoHandBraker ()
    {
        WheelHit CorrespondingGroundHit;
        Collider.GetGroundHit (out CorrespondingGroundHit);
        // Slip above 0.06 adds 3 per second to Zaman, so about 3.3 s of unbroken slip reaches the
        // cap of 10 and sets AutoHandBrake; one frame below the threshold resets both.
        if ((Mathf.Abs (CorrespondingGroundHit.sidewaysSlip) > 0.06f))
        {
            Zaman = (Zaman + (Time.deltaTime * 3));
            if ((Zaman > 10))
            {
                Zaman = 10;
                AutoHandBrake = true;
            }
        }
        else
        {
            Zaman = 0;
            AutoHandBrake = false;
        }
    }

    public virtual void HandBrakerTrue ()
    {
        HandBraker = true;
    }

    public virtual void HandBrakerFalse ()
    {
        HandBraker = false;
    }

    public virtual void Main ()
    {
    }

}
