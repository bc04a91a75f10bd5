/*
 * Simulates a four-wheeled truck on a Unity rigidbody and runs its dashboard, lights, fuel,
 * fatigue, damage and trailer coupling. Each frame, Update takes input (through CarMain.SendInput
 * when readUserInput is set) and turns steerInput into left and right wheel angles. Each physics
 * step, FixedUpdate copies shared tuning onto the four CarWheel components, splits motor and brake
 * slip between the axles, and hands each wheel its traction through ApplyTraction. It then applies
 * steering, drag and anti-roll, and updates speed-driven effects. LateUpdate runs the blinker
 * cycle and the once-per-second fuel and fatigue countdowns. Crashes lower damageLevel, and
 * SetDamage turns that into a reversible cut in engine power.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class CarControl : MonoBehaviour
{
    /// <summary>
    /// Tank size in fuel units; LateUpdate burns one unit per second of running engine, so a full
    /// tank lasts 1800 seconds and fuel is restFuel as a percentage of this.
    /// </summary>
    public const int INIT_FUEL = 1800;
    /// <summary>
    /// Starting value of fatigueSeconds; it drops by one each second, and fatigueLevel is derived
    /// as 100 * fatigueSeconds / 1200.
    /// </summary>
    public const int INIT_FATIGUE = 1200;
    /// <summary>
    /// Full-health damageLevel; Crash subtracts from it, and Repair and spawning restore it.
    /// </summary>
    public const int INIT_DAMAGE = 100;
    public CarMain carMain;
    #region Wheels assign

    public CarWheel WheelFL;
    public CarWheel WheelFR;
    public CarWheel WheelRL;
    public CarWheel WheelRR;

    #endregion

    #region Suspensions assign

    public CarAntiRollBar AntiRollFront;
    public CarAntiRollBar AntiRollRear;

    #endregion

    #region Center of mass assign

    public Transform CenterOfMass;

    #endregion

    #region Friction curves assign

    public CarFrictionCurve ForwardWheelFriction;
    public CarFrictionCurve SidewaysWheelFriction;

    #endregion

    #region Input parameters

    /// <summary>
    /// Passed to every wheel each physics step; when set at Start, the wheels also get their
    /// parameters and RecalculateStuff before the first step.
    /// </summary>
    public bool optimized;

    public bool readUserInput;
    public bool reverseRequiresStop;

    /// <summary>
    /// steerInput, motorInput, brakeInput and handbrakeInput are filled by CarMain.SendInput when
    /// readUserInput is true, and are otherwise left to whatever code sets them.
    /// </summary>
    public float steerInput;
    public float motorInput;
    public float brakeInput;
    public float handbrakeInput;

    /// <summary>
    /// Positive means drive, zero means neutral (motor slip forced to 0), negative means reverse
    /// (motor slip negated); getGear maps these to D, N and R.
    /// </summary>
    public int gearInput = 1;

    public bool serviceMode;
    public bool tractionV3;

    /// <summary>
    /// Passed into CarMain.SendInput and replaced by its return value every frame, so that call
    /// keeps this flag across frames.
    /// </summary>
    private bool m_brakeRelease;
    private float m_motorSlip;
    private float m_brakeSlip;
    private float m_frontMotorSlip;
    private float m_frontBrakeSlip;
    private float m_rearMotorSlip;
    private float m_rearBrakeSlip;
    /// <summary>
    /// Steer angles in degrees, computed per frame in CalculateSteerAngles and written to the front
    /// colliders in FixedUpdate.
    /// </summary>
    private float m_steerL;
    private float m_steerR;
    /// <summary>
    /// Speed-dependent steering limit, set in FixedUpdate and read by CalculateSteerAngles in the
    /// next Update.
    /// </summary>
    private float m_steerAngleMax;

    public float steerMax = 45f;
    public float motorMax = 1f;
    public float brakeMax = 1f;
    /// <summary>
    /// Multiplies forward speed in the auto-steer limit; zero or below turns the limit off, leaving
    /// only steerMax.
    /// </summary>
    public float autoSteerLevel = 1f;
    /// <summary>
    /// When true, ApplyTraction clamps low-speed motor slip and brake slip to the wheel's forward
    /// peak slip.
    /// </summary>
    public bool autoMotorMax = true;
    public bool autoBrakeMax = true;

    #endregion

    #region Anti Roll parameters

    public float antiRollLevel = 1f;

    #endregion

    #region Grip parameters assign

    public float motorPerformancePeak = 5f;
    public float motorForceFactor = 1f;
    /// <summary>
    /// At 0.5 both axles get the full motor slip; above 0.5 the front axle gets less (0.75 gives it
    /// half), below 0.5 the rear axle gets less.
    /// </summary>
    public float motorBalance = 0.5f;
    public float brakeForceFactor = 1.5f;
    public float brakeBalance = 0.5f;

    #endregion

    #region Slip parameters

    public float sidewaysDriftFriction = 0.35f;
    public float staticFrictionMax = 1500f;

    #endregion

    #region Slip parameters

    public float frontSidewaysGrip = 1f;
    public float rearSidewaysGrip = 1f;

    #endregion

    #region Air drag parameters

    public float airDrag = 6.6000004f;
    public float frictionDrag = 30f;

    #endregion

    #region Special parameters

    public float rollingFrictionSlip = 0.075f;
    /// <summary>
    /// Used only with tractionV3, as the forward speed at which the motor's peak slip has faded to
    /// zero.
    /// </summary>
    public float maxSpeed = 40f;

    #endregion
    
    #region Private variables

    /// <summary>
    /// Replaced in Start with the tipping angle derived from the wheel and centre-of-mass geometry.
    /// </summary>
    private float m_maxRollAngle = 45f;
    public int speed;
    public ParticleSystem smoke1;
    public ParticleSystem smoke2;
    public Vector3 prevPosition;
    public float distance = Level.GetDistance();
    public VehicleLight stop1;
    public VehicleLight stop2;
    private VehicleLight trailerStop1;
    private VehicleLight trailerStop2;
    public VehicleLight reverse1;
    public VehicleLight reverse2;
    private VehicleLight trailerReverse1;
    private VehicleLight trailerReverse2;
    public VehicleLight headlight1;
    public VehicleLight headlight2;
    public VehicleLight tuningLights;
    public VehicleLight interiorLights;
    public GameObject projection_light;
    public int headlight_phase;
    private float lasttime = 0f;

    public bool EngineState = true;
    public float fuel = 100f;
    public int damageLevel = INIT_DAMAGE;
    /// <summary>
    /// The power cut SetDamage is currently subtracting from motorMax, motorPerformancePeak and
    /// motorForceFactor, kept so the next call can add it back.
    /// </summary>
    private float motorCut = 0f;
    public int fatigueLevel = 100;
    public int fatigueSeconds = INIT_FATIGUE;

    public bool trailerAttached;
    public CameraControl MainCamera;
    public CharacterJoint cj;
    public VehicleLight[] signalsLeft;
    public VehicleLight[] signalsRight;
    private VehicleLight trailerSignLeft;
    private VehicleLight trailerSignRight;
    public bool leftBlinkers;
    public bool rightBlinkers;
    /// <summary>
    /// Start time of the current blinker cycle, shared by both sides.
    /// </summary>
    private float lUpdate = 0f;

    /// <summary>
    /// Armed once speed exceeds 15; when the truck then drops below 1 it plays the air-brake sound
    /// and disarms.
    /// </summary>
    private bool speedTrigger;
    public AudioClip brakeAir;
    public AudioClip turnOnEngine;
    public AudioClip turnOffEngine;
    public AudioClip gas_flow;
    public AudioClip crashSound;
    public AudioSource oneShotSound;
    public Transform speedIndicator;
    public int spGMax;
    public int spGMin = 0;

    public float restFuel;
    /// <summary>
    /// lastUpdate times the fuel tick and lastUpdate2 the fatigue tick; each is reset to the
    /// current time when it fires.
    /// </summary>
    private float lastUpdate;
    public Transform fuel_indicator_out;
    public Transform fuel_indicator_in;
    public UISprite damageSprite;
    public UISprite fatigueSprite;
    private float lastUpdate2;
    /// <summary>
    /// Keeps the low-fatigue popup to one showing until Sleep clears it.
    /// </summary>
    public bool userTold;

    public GameObject tLights;
    public GameObject tBullbar;
    /// <summary>
    /// Ten body colours, filled by PopulateColors and indexed by Level.GetTruckColor.
    /// </summary>
    private Color[] colors = new Color[10];
    public Material[] bodyMaterials;

    #endregion
    
    public string getGear()
    {
        return gearInput > 0 ? "D" : (gearInput < 0 ? "R" : "N");
    }

    public float getMotor()
    {
        return motorInput;
    }

    public float getBrake()
    {
        return brakeInput;
    }

    public float getHandBrake()
    {
        return handbrakeInput;
    }

    public float getSteerL()
    {
        return m_steerL;
    }

    public float getSteerR()
    {
        return m_steerR;
    }

    public float getMaxRollAngle()
    {
        return m_maxRollAngle;
    }

    /// <summary>
    /// ApplyEnabled skips unassigned wheels, so enabling or disabling the car switches only the
    /// wheels that exist.
    /// </summary>
    private void OnEnable()
    {
        ApplyEnabled(WheelFL, true);
        ApplyEnabled(WheelFR, true);
        ApplyEnabled(WheelRL, true);
        ApplyEnabled(WheelRR, true);
    }

    private void OnDisable()
    {
        ApplyEnabled(WheelFL, false);
        ApplyEnabled(WheelFR, false);
        ApplyEnabled(WheelRL, false);
        ApplyEnabled(WheelRR, false);
    }

    private void Start()
    {
        if (CenterOfMass)
        {
            // The marker's local position is multiplied component-wise by the car's local scale
            // before it becomes the rigidbody's centre of mass.
            rigidbody.centerOfMass = new Vector3(CenterOfMass.localPosition.x * transform.localScale.x, CenterOfMass.localPosition.y * transform.localScale.y, CenterOfMass.localPosition.z * transform.localScale.z);
        }

        var wheel = WheelFL.GetComponent<WheelCollider>();
        // comPos is the centre of mass relative to the front-left wheel centre; adding the radius
        // and half the suspension travel gives its height above the wheel's low point, and its x
        // gives the sideways distance.
        var comPos = rigidbody.centerOfMass - transform.InverseTransformPoint(wheel.transform.position);
        var height = Mathf.Abs((comPos.y + wheel.radius + wheel.suspensionDistance / 2f) * transform.localScale.y);
        var width = Mathf.Abs(comPos.x * transform.localScale.x);
        // The tipping angle is atan2(width, height): a centre of mass 1 to the side and 1 up gives
        // 45 degrees.
        m_maxRollAngle = Mathf.Atan2(width, height) * Mathf.Rad2Deg;

        // Angular velocity is capped at 10 radians per second, and cone friction is turned off.
        rigidbody.maxAngularVelocity = 10f;
        rigidbody.useConeFriction = false;

        if (optimized)
        {
            ApplyCommonParameters(WheelFL);
            ApplyCommonParameters(WheelFR);
            ApplyCommonParameters(WheelRL);
            ApplyCommonParameters(WheelRR);

            WheelFL.RecalculateStuff();
            WheelFR.RecalculateStuff();
            WheelRL.RecalculateStuff();
            WheelRR.RecalculateStuff();
        }
        
        // Every light starts off; Headlights(0) also hides the projection light.
        BrakeLights(false);
        Headlights(0);
        Blinkers(0, false);
        ReverseLights(false);

        // Fuel is reset to a full tank only when Level.spawnpoint is true; otherwise restFuel
        // keeps its existing value.
        if (Level.spawnpoint)
        {
            restFuel = INIT_FUEL;
        }

        lastUpdate = Time.time;
        // The fuel gauge is found by scene object name, which replaces any value assigned in the
        // inspector.
        fuel_indicator_out = GameObject.Find("fuel_indicator").transform;

        if (Level.spawnpoint) { damageLevel = INIT_DAMAGE; }
        lastUpdate2 = Time.time;
        // Runs with motorCut at 0, so a car that starts damaged gets its power cut right away.
        SetDamage();
        SetFatigue();

        // Level's distance times 1000 is the starting total; FixedUpdate then adds the world
        // distance moved each step.
        distance = Level.GetDistance() * 1000;
        prevPosition = transform.position;

        MainCamera = (CameraControl)GameObject.Find("Main Camera").GetComponent(typeof(CameraControl));

        // Colours must be filled before ActivateTuning indexes them.
        PopulateColors();
        ActivateTuning();
    }

    /// <summary>
    /// Upgrades add to the current motor values, so each call stacks again: engine level 3 with
    /// transmission level 2 adds 0.8 to motorMax and motorPerformancePeak and 0.9 to
    /// motorForceFactor.
    /// </summary>
    public void ActivateTuning()
    {

        if (Level.GetTruckEngine() == 2)
        {
            this.motorMax += 0.4f;
            this.motorPerformancePeak += 0.4f;
            this.motorForceFactor += 0.5f;
        }
        else if (Level.GetTruckEngine() == 3)
        {
            this.motorMax += 0.7f;
            this.motorPerformancePeak += 0.7f;
            this.motorForceFactor += 0.8f;
        }

        if (Level.GetTruckTransmission() == 2)
        {
            this.motorMax += 0.1f;
            this.motorPerformancePeak += 0.1f;
            this.motorForceFactor += 0.1f;
        }
        else if (Level.GetTruckTransmission() == 3)
        {
            this.motorMax += 0.2f;
            this.motorPerformancePeak += 0.2f;
            this.motorForceFactor += 0.2f;
        }

        if (Level.GetTruckBullbar() == 1)
        {
            tBullbar.SetActive(true);
        }
        else
        {
            tBullbar.SetActive(false);
        }

        if (Level.GetTruckLights() == 1)
        {
            tLights.SetActive(true);
        }
        else
        {
            tLights.SetActive(false);
        }

        // Every body material gets the same colour; an index outside 0 to 9 is outside the colors
        // array.
        for (int i = 0; i < bodyMaterials.Length; i++)
        {
            bodyMaterials[i].color = colors[Level.GetTruckColor()];
        }

    }

    /// <summary>
    /// Colours the damage sprite in six bands (above 85, 70, 50, 35 and 15, then the rest) and
    /// swaps the engine power cut.
    /// </summary>
    public void SetDamage()
    {
        if (damageLevel > 85)
        {
            damageSprite.color = new Color(0.8f, 1.0f, 0.0f);
        }
        else if (damageLevel > 70)
        {
            damageSprite.color = new Color(0.8f, 0.8f, 0.0f);
        }
        else if (damageLevel > 50)
        {
            damageSprite.color = new Color(0.8f, 0.6f, 0.0f);
        }
        else if (damageLevel > 35)
        {
            damageSprite.color = new Color(0.8f, 0.4f, 0.0f);
        }
        else if (damageLevel > 15)
        {
            damageSprite.color = new Color(0.8f, 0.2f, 0.0f);
        }
        else if (damageLevel <= 15)
        {
            damageSprite.color = new Color(0.8f, 0.0f, 0.0f);
        }

        // The cut replaces the one already applied, so repeated crashes do not stack it and a
        // repair gives the power back.
        float cut = 0f;
        // The cut bands differ from the colour bands: above 70 no cut, 51 to 70 cuts 0.1, 31 to 50
        // cuts 0.15, and 30 or below cuts 0.2.
        if (damageLevel <= 70 && damageLevel > 50)
        {
            cut = 0.1f;
        }
        else if (damageLevel <= 50 && damageLevel > 30)
        {
            cut = 0.15f;
        }
        else if (damageLevel <= 30)
        {
            cut = 0.2f;
        }
        // Example: with motorMax 1, damage 60 gives 1 + 0 - 0.1 = 0.9; a later drop to 40 gives
        // 0.9 + 0.1 - 0.15 = 0.85, which is the base minus the new cut.
        motorMax = motorMax + motorCut - cut;
        motorPerformancePeak = motorPerformancePeak + motorCut - cut;
        motorForceFactor = motorForceFactor + motorCut - cut;
        motorCut = cut;
    }

    /// <summary>
    /// Uses the same six colour bands as SetDamage, and at 15 or below shows the tiredness popup
    /// once.
    /// </summary>
    public void SetFatigue()
    {
        if (fatigueLevel > 85)
        {
            fatigueSprite.color = new Color(0.8f, 1.0f, 0.0f);
        }
        else if (fatigueLevel > 70)
        {
            fatigueSprite.color = new Color(0.8f, 0.8f, 0.0f);
        }
        else if (fatigueLevel > 50)
        {
            fatigueSprite.color = new Color(0.8f, 0.6f, 0.0f);
        }
        else if (fatigueLevel > 35)
        {
            fatigueSprite.color = new Color(0.8f, 0.4f, 0.0f);
        }
        else if (fatigueLevel > 15)
        {
            fatigueSprite.color = new Color(0.8f, 0.2f, 0.0f);
        }
        else if (fatigueLevel <= 15)
        {
            fatigueSprite.color = new Color(0.8f, 0.0f, 0.0f);
        }

        if (fatigueLevel <= 15 && !userTold)
        {
            userTold = true;
            carMain.popup.Go("You are gettin tired!\nYou need to sleep!", 0);
        }
    }

    /// <summary>
    /// Phase 0 turns everything off; phases 1 and 2 turn lamps on and tilt the projection light to
    /// 25 or 1 degrees around x. Any other value changes no light and is only recorded.
    /// interiorLights may be unassigned, but tuningLights must be assigned and is switched only
    /// while active in the hierarchy.
    /// </summary>
    public void Headlights(int phase)
    {
        if (phase == 0)
        {
            projection_light.SetActive(false);

            headlight1.Off();
            headlight2.Off();
            if (interiorLights != null) { interiorLights.Off(); }
            if (tuningLights.gameObject.activeInHierarchy) { tuningLights.Off(); }

        }
        else if (phase == 1)
        {
            projection_light.SetActive(true);
            projection_light.transform.eulerAngles = new Vector3(25, projection_light.transform.eulerAngles.y, projection_light.transform.eulerAngles.z);

            headlight1.On();
            headlight2.On();
            if (interiorLights != null) { interiorLights.On(); }

            if (tuningLights.gameObject.activeInHierarchy) { tuningLights.On(); }

        }
        else if (phase == 2)
        {
            projection_light.SetActive(true);
            projection_light.transform.eulerAngles = new Vector3(1, projection_light.transform.eulerAngles.y, projection_light.transform.eulerAngles.z);

            headlight1.On();
            headlight2.On();
            if (interiorLights != null) { interiorLights.On(); }

            if (tuningLights.gameObject.activeInHierarchy) { tuningLights.On(); }
        }
        headlight_phase = phase;
    }

    private void PopulateColors()
    {
        colors[0] = new Color(0.525f, 0.42f, 0.294f);     // brown
        colors[1] = new Color(0.702f, 0.18f, 0.18f);      // red
        colors[2] = new Color(0.18f, 0.388f, 0.702f);     // blue
        colors[3] = new Color(0.42f, 0.69f, 0.412f);      // green
        colors[4] = new Color(0.91f, 0.91f, 0.91f);       // white
        colors[5] = new Color(0.059f, 0.059f, 0.059f);    // black
        colors[6] = new Color(0.573f, 0.573f, 0.573f);    // gray
        colors[7] = new Color(0.702f, 0.925f, 0.914f);    // cyan
        colors[8] = new Color(0.925f, 0.702f, 0.796f);    // pink
        colors[9] = new Color(0.914f, 0.925f, 0.702f);    // yellow
    }

    /// <summary>
    /// Each lamp is null-checked; the trailer lamps are non-null only between OnTriggerEnter and
    /// DetachTrailer.
    /// </summary>
    public void BrakeLights(bool on)
    {
        if (on)
        {
            if (stop1 != null) { stop1.On(); }
            if (stop2 != null) { stop2.On(); }
            if (trailerStop1 != null) { trailerStop1.On(); }
            if (trailerStop2 != null) { trailerStop2.On(); }
        }
        else
        {
            if (stop1 != null) { stop1.Off(); }
            if (stop2 != null) { stop2.Off(); }
            if (trailerStop1 != null) { trailerStop1.Off(); }
            if (trailerStop2 != null) { trailerStop2.Off(); }
        }
    }

    /// <summary>
    /// dir -1 sets the left lamps and dir 1 the right lamps to b; dir 0 turns both sides off and
    /// clears both blinking flags; the signal arrays must be assigned.
    /// </summary>
    public void Blinkers(int dir, bool b)
    {
        if (dir == -1)
        {
            for(int i = 0; i < signalsLeft.Length; i++)
            {
                if (b) { signalsLeft[i].On(); } else { signalsLeft[i].Off(); }
            }
            if(trailerSignLeft != null) { if (b) { trailerSignLeft.On(); } else { trailerSignLeft.Off(); } }
        }
        else if (dir == 1)
        {
            for(int i = 0; i < signalsRight.Length; i++)
            {
                if (b) { signalsRight[i].On(); } else { signalsRight[i].Off(); }
            }
            if (trailerSignRight != null) { if (b) { trailerSignRight.On(); } else { trailerSignRight.Off(); } }
        }
        else if (dir == 0)
        {
            for(int i = 0; i < signalsRight.Length; i++)
            {
                signalsRight[i].Off();
            }
            for(int i = 0; i < signalsLeft.Length; i++)
            {
                signalsLeft[i].Off();
            }
            if (trailerSignRight != null) { trailerSignRight.Off(); }
            if (trailerSignLeft != null) { trailerSignLeft.Off(); }
            leftBlinkers = false;
            rightBlinkers = false;
        }
    }

    /// <summary>
    /// Chooses the side that LateUpdate will flash and turns the other side's lamps off; lUpdate is
    /// not reset, so the first flash follows the current cycle.
    /// </summary>
    public void TurnSignals(int dir)
    {
        lasttime = Time.time;
        if (dir == -1)
        {
            Blinkers(1, false);
            leftBlinkers = true;
            rightBlinkers = false;
        }
        else if (dir == 0)
        {
            Blinkers(0, false);
            leftBlinkers = false;
            rightBlinkers = false;
        }
        else if (dir == 1)
        {
            Blinkers(-1, false);
            rightBlinkers = true;
            leftBlinkers = false;
        }
    }

    private void FixedUpdate()
    {
        // Wheel parameters are refreshed every step, before traction, so tuning, damage cuts and
        // serviceMode reach the wheels at once.
        ApplyCommonParameters(WheelFL);
        ApplyCommonParameters(WheelFR);
        ApplyCommonParameters(WheelRL);
        ApplyCommonParameters(WheelRR);

        ApplyFrontParameters(WheelFL);
        ApplyFrontParameters(WheelFR);
        ApplyRearParameters(WheelRL);
        ApplyRearParameters(WheelRR);

        // Inputs are scaled to slip units; neutral removes motor slip and reverse flips its sign.
        m_motorSlip = motorInput * motorMax;
        m_brakeSlip = brakeInput * brakeMax;

        if (gearInput == 0)
        {
            m_motorSlip = 0f;
        }
        else if (gearInput < 0)
        {
            m_motorSlip = -m_motorSlip;
        }

        // In serviceMode both axles get the full motor and brake slip and the balance is ignored.
        if (serviceMode)
        {
            m_frontMotorSlip = m_motorSlip;
            m_rearMotorSlip = m_motorSlip;
        }
        else if (motorBalance >= 0.5f)
        {
            // Example: motorBalance 0.75 with motor slip 1 gives the front 1 * 0.25 * 2 = 0.5 and
            // the rear 1.
            m_frontMotorSlip = m_motorSlip * (1f - motorBalance) * 2f;
            m_rearMotorSlip = m_motorSlip;
        }
        else
        {
            m_frontMotorSlip = m_motorSlip;
            m_rearMotorSlip = m_motorSlip * motorBalance * 2f;
        }

        if (serviceMode)
        {
            m_frontBrakeSlip = m_brakeSlip;
            m_rearBrakeSlip = m_brakeSlip;
        }
        else if (brakeBalance >= 0.5f)
        {
            m_frontBrakeSlip = m_brakeSlip * (1f - brakeBalance) * 2f;
            m_rearBrakeSlip = m_brakeSlip;
        }
        else
        {
            m_frontBrakeSlip = m_brakeSlip;
            m_rearBrakeSlip = m_brakeSlip * brakeBalance * 2f;
        }

        // Only the rear wheels get the handbrake.
        ApplyTraction(WheelFL, m_frontMotorSlip, m_frontBrakeSlip, 0f);
        ApplyTraction(WheelFR, m_frontMotorSlip, m_frontBrakeSlip, 0f);
        ApplyTraction(WheelRL, m_rearMotorSlip, m_rearBrakeSlip, handbrakeInput);
        ApplyTraction(WheelRR, m_rearMotorSlip, m_rearBrakeSlip, handbrakeInput);

        // The limit is 90 - acos(peak / speed), which is asin(peak / speed): sideways peak slip 2
        // at forward speed 4 gives 90 - 60 = 30 degrees. When speed is below the peak, steerMax
        // applies.
        if (autoSteerLevel > 0f)
        {
            var wheelFriction = WheelFL.getSidewaysPeakSlip();
            var carFriction = Mathf.Abs(transform.InverseTransformDirection(rigidbody.velocity).z * autoSteerLevel);
            if (carFriction > wheelFriction)
            {
                m_steerAngleMax = 90f - Mathf.Acos(wheelFriction / carFriction) * Mathf.Rad2Deg;
            }
            else
            {
                m_steerAngleMax = steerMax;
            }
        }
        else
        {
            m_steerAngleMax = steerMax;
        }

        // Applies the angles computed in Update, which were clamped to the previous step's limit.
        WheelFL.getWheelCollider().steerAngle = m_steerL;
        WheelFR.getWheelCollider().steerAngle = m_steerR;

        // apply air drag and friction drag
        if (!serviceMode)
        {
            // Drag is quadratic (-Sair * v * |v|) plus linear (-Sfrc * v). With the defaults, Sair
            // is about 4.26 and Sfrc about 127.7, so at 10 units per second the two terms are
            // about 426 and 1277.
            var Sair = 0.5f * airDrag * 1.29f;
            var Sfrc = frictionDrag * Sair;
            var airDragForce = -Sair * rigidbody.velocity * rigidbody.velocity.magnitude;
            var frictionDragForce = -Sfrc * rigidbody.velocity;
            rigidbody.AddForce(airDragForce + frictionDragForce);
        }

        // The anti-roll bars are optional and get the shared level every step.
        if (AntiRollFront)
        {
            AntiRollFront.AntiRollFactor = antiRollLevel;
        }

        if (AntiRollRear)
        {
            AntiRollRear.AntiRollFactor = antiRollLevel;
        }

        // Speed is truncated to an integer after multiplying by 3.6, so 10 metres per second gives
        // 36.
        speed = (int)(rigidbody.velocity.magnitude * 3.6);

        // Because speed is an integer, smoke plays only at speeds 11 to 14.
        if (speed > 10 && speed < 15)
        {
            if(smoke1 != null) { if (!smoke1.isPlaying) { smoke1.Play(); } }
            if(smoke2 != null) { if (!smoke2.isPlaying) { smoke2.Play(); } }
        }
        else
        {
            if(smoke1 != null) { if (smoke1.isPlaying) { smoke1.Stop(); } }
            if(smoke2 != null) { if (smoke2.isPlaying) { smoke2.Stop(); } }
        }
        
        if (brakeInput > 0)
        {
            BrakeLights(true);
        }
        else
        {
            BrakeLights(false);
        }

        if (speed > 15) { speedTrigger = true; }
        // Fires once per stop after the truck has gone above 15.
        if (speed < 1 && speedTrigger) { speedTrigger = false; oneShotSound.PlayOneShot(brakeAir); }
        distance += Vector3.Distance(transform.position, prevPosition);
        prevPosition = transform.position;

        // The needle eases toward a target angle of -speed * 270 / 120, so 60 aims at -135
        // degrees; LerpAngle moves it a fraction deltaTime of the way each step.
        speedIndicator.localEulerAngles = new Vector3(speedIndicator.localEulerAngles.x, speedIndicator.localEulerAngles.y, Mathf.LerpAngle(speedIndicator.localEulerAngles.z, (speed * 270f) / -120f, Time.deltaTime * 1f));

    }

    /// <summary>
    /// A blinker cycle keeps the lamps off for the first 0.65 seconds after lUpdate and on after
    /// that. Once a second has passed, lUpdate resets, so the next frame turns them off again and
    /// they are lit about 0.35 seconds in each second.
    /// </summary>
    private void LateUpdate()
    {
        if (leftBlinkers)
        {
            if (Time.time - lUpdate >= 0.65f)
            {
                Blinkers(-1, true);
                if (Time.time - lUpdate >= 1f) { lUpdate = Time.time; }
            }
            else
            {
                Blinkers(-1, false);
            }
        }
        else if (rightBlinkers)
        {
            if (Time.time - lUpdate >= 0.65f)
            {
                Blinkers(1, true);
                if (Time.time - lUpdate >= 1f) { lUpdate = Time.time; }
            }
            else
            {
                Blinkers(1, false);
            }
        }

        // Fuel burns only while the engine runs, at most one unit per frame, and any time past one
        // second is dropped when lastUpdate resets. Below 200 units the fuel light turns orange.
        if (EngineState)
        {
            if (restFuel > 0)
            {
                if (Time.time - lastUpdate >= 1)
                {
                    restFuel -= 1;

                    if (restFuel < 200)
                    {
                        carMain.orangeLightFuel.color = new Color(1f, 0.4f, 0f);
                    }

                    lastUpdate = Time.time;
                }
            }
            else
            {
                carMain.RescuePanel.SetActive(true);
                carMain.MainPanel.SetActive(false);
                TurnEngine(false);
            }
            // restFuel is a float, so 900 units gives exactly 50 percent.
            fuel = 100 * restFuel / INIT_FUEL;
        }
        // Fatigue ticks whether or not the engine runs; integer division rounds down, so 1199
        // seconds gives 99 and 600 gives 50.
        if (Time.time - lastUpdate2 >= 1f)
        {
            if (fatigueSeconds > 0) { --fatigueSeconds; }
            fatigueLevel = 100 * fatigueSeconds / INIT_FATIGUE;
            lastUpdate2 = Time.time;
            SetFatigue();
        }

        // The fuel needle turns from 0 degrees when full to -90 when empty, so half a tank gives
        // -45.
        fuel_indicator_out.localEulerAngles = new Vector3(0f, 0f, -(90 * fuel / 100));
    }

    /// <summary>
    /// Same null-checked pattern as BrakeLights, including the trailer lamps while attached.
    /// </summary>
    public void ReverseLights(bool on)
    {
        if (on)
        {
            if (reverse1 != null) { reverse1.On(); }
            if (reverse2 != null) { reverse2.On(); }
            if (trailerReverse1 != null) { trailerReverse1.On(); }
            if (trailerReverse2 != null) { trailerReverse2.On(); }
        }
        else
        {
            if (reverse1 != null) { reverse1.Off(); }
            if (reverse2 != null) { reverse2.Off(); }
            if (trailerReverse1 != null) { trailerReverse1.Off(); }
            if (trailerReverse2 != null) { trailerReverse2.Off(); }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        // Couples only when the trigger is tagged Trailer_Trigger and no trailer is attached; the
        // trigger's object must carry a Trailer component.
        if (col.tag == "Trailer_Trigger" && !trailerAttached)
        {
            Trailer t = (Trailer)col.gameObject.GetComponent(typeof(Trailer));
            t.Attach();
            GameObject trailer = t.trailer;
            // The trailer is moved onto the truck's position before the joint connects its
            // rigidbody.
            trailer.transform.position = transform.position;

            cj = (CharacterJoint)gameObject.AddComponent(typeof(CharacterJoint));
            cj.connectedBody = trailer.rigidbody;
            cj.anchor = new Vector3(0, 0.7f, 0);
            cj.axis = new Vector3(1, 0, 0);
            cj.swingAxis = new Vector3(0, 1, 0);

            // Joint limits are in degrees: twist stays within ±5, swing1 around the vertical
            // swingAxis allows 80, and swing2 is locked at 0.
            SoftJointLimit lowTwistLimit = cj.lowTwistLimit;
            lowTwistLimit.limit = -5;
            cj.lowTwistLimit = lowTwistLimit;

            SoftJointLimit highTwistLimit = cj.highTwistLimit;
            highTwistLimit.limit = 5;
            cj.highTwistLimit = highTwistLimit;

            SoftJointLimit swing1Limit = cj.swing1Limit;
            swing1Limit.limit = 80;
            cj.swing1Limit = swing1Limit;

            SoftJointLimit swing2Limit = cj.swing2Limit;
            swing2Limit.limit = 0;
            cj.swing2Limit = swing2Limit;

            // Storing the trailer's lamps lets BrakeLights, ReverseLights and Blinkers drive them
            // too.
            trailerStop1 = t.stop1;
            trailerStop2 = t.stop2;
            trailerReverse1 = t.reverse1;
            trailerReverse2 = t.reverse2;
            trailerSignLeft = t.blinkerL;
            trailerSignRight = t.blinkerR;

            if (MainCamera != null) { MainCamera.ZoomTrailer(true); }

            trailerAttached = true;
            carMain.popup.Go("Bring the trailer to " + Trailer.GetMapName(Level.GetDestCity()) + "!", 1);
            carMain.PlaceDeliveryPoints();
        }
    }

    private void OnCollisionEnter()
    {
        // Every collision counts as a crash, so even a bump at rest costs 1 damage.
        Crash();
    }

    public void Crash()
    {
        oneShotSound.PlayOneShot(crashSound);

        // Damage by speed: 50 or more costs 15, 35 to 49 costs 7, 15 to 34 costs 5, 8 to 14 costs
        // 2, below 8 costs 1; a hit at 40 costs 7.
        if (speed >= 50)
        {
            damageLevel -= 15;
        }
        else if (speed >= 35 && speed < 50)
        {
            damageLevel -= 7;
        }
        else if (speed >= 15 && speed < 35)
        {
            damageLevel -= 5;

        }
        else if (speed >= 8 && speed < 15)
        {
            damageLevel -= 2;
        }
        else if(speed < 8)
        {
            damageLevel -= 1;
        }
        SetDamage();
    }

    /// <summary>
    /// Removes the joint and clears the trailer lamp references, so the light methods stop
    /// switching them.
    /// </summary>
    public void DetachTrailer()
    {
        Destroy(cj);
        cj = null;
        trailerStop1 = null;
        trailerStop2 = null;
        trailerReverse1 = null;
        trailerReverse2 = null;
        trailerSignLeft = null;
        trailerSignRight = null;

        MainCamera.ZoomTrailer(false);
        trailerAttached = false;
    }

    /// <summary>
    /// Turning on always plays the start sound and unmutes; turning off acts only on a running
    /// engine, so the stop sound plays once.
    /// </summary>
    public void TurnEngine(bool on)
    {
        if (on)
        {
            EngineState = true;
            oneShotSound.PlayOneShot(turnOnEngine);
            GetComponent<SoundController>().MuteSounds(false);
        }
        else if (EngineState)
        {
            oneShotSound.PlayOneShot(turnOffEngine);
            GetComponent<SoundController>().MuteSounds(true);
            EngineState = false;
        }
    }

    /// <summary>
    /// Restores a full tank, darkens the fuel warning light and saves through CarMain.
    /// </summary>
    public void Refill()
    {
        carMain.orangeLightFuel.color = new Color(0.1f, 0.1f, 0.1f);
        oneShotSound.PlayOneShot(gas_flow);
        fuel = 100;
        restFuel = INIT_FUEL;
        carMain.SaveGame();
    }

    public void Repair()
    {
        // Restoring damageLevel and calling SetDamage adds the stored motorCut back and applies no
        // new cut.
        gameObject.GetComponent<CarDamage>().DoBounce();
        damageLevel = INIT_DAMAGE;
        SetDamage();
    }

    /// <summary>
    /// Resets fatigue to full and clears userTold so the tiredness popup can show again.
    /// </summary>
    public void Sleep()
    {
        fatigueLevel = INIT_DAMAGE;
        fatigueSeconds = INIT_FATIGUE;
        userTold = false;
        SetFatigue();
    }

    private void Update()
    {
        // Input is read before the steer angles are computed, so they use this frame's steerInput.
        if (readUserInput)
        {
            m_brakeRelease = CarMain.SendInput(this, m_brakeRelease);
        }

        CalculateSteerAngles();
    }
    
    private void ApplyEnabled(CarWheel Wheel, bool enable)
    {
        if (Wheel != null)
        {
            Wheel.enabled = enable;
        }
    }
    
    /// <summary>
    /// The friction curve references are assigned as they are, so all four wheels share the same
    /// curves.
    /// </summary>
    private void ApplyCommonParameters(CarWheel Wheel)
    {
        Wheel.ForwardWheelFriction = ForwardWheelFriction;
        Wheel.SidewaysWheelFriction = SidewaysWheelFriction;
        Wheel.brakeForceFactor = brakeForceFactor;
        Wheel.motorForceFactor = motorForceFactor;
        Wheel.performancePeak = motorPerformancePeak;
        Wheel.sidewaysDriftFriction = sidewaysDriftFriction;
        Wheel.staticFrictionMax = staticFrictionMax;
        Wheel.serviceMode = serviceMode;
        Wheel.optimized = optimized;
    }

    private void ApplyFrontParameters(CarWheel Wheel)
    {
        Wheel.sidewaysForceFactor = frontSidewaysGrip;
    }

    private void ApplyRearParameters(CarWheel Wheel)
    {
        Wheel.sidewaysForceFactor = rearSidewaysGrip;
    }

    /// <summary>
    /// Turns an axle's motor and brake slip into one wheel's inputs. On the ground it measures the
    /// contact point's forward speed along the steered direction, minus any moving ground's
    /// velocity. While fwdSpeed + peak is within motorMax, slip is the demand minus that speed,
    /// floored at 0 and capped at the peak when autoMotorMax is set. With motorMax 1, peak 0.3,
    /// speed 0.5 and demand 1, that gives 0.5, capped to 0.3. In the air the raw motor slip is
    /// passed on.
    /// </summary>
    private void ApplyTraction(CarWheel Wheel, float motorSlip, float brakeSlip, float handBrakeInput)
    {
        var frictionPeak = Wheel.getForwardPeakSlip();
        var frictionMax = Wheel.getForwardMaxSlip();

        var hit = new WheelHit();
        float wheelSlip;
        var absMotorSlip = Mathf.Abs(motorSlip);
        var onGround = Wheel.getWheelCollider().GetGroundHit(out hit);

        if (onGround)
        {
            var fwdDirection = Quaternion.AngleAxis(Wheel.getWheelCollider().steerAngle, Wheel.transform.up) * Wheel.transform.forward;
            var groundVelocity = rigidbody.GetPointVelocity(hit.point);
            if (hit.collider.attachedRigidbody)
            {
                groundVelocity -= hit.collider.attachedRigidbody.GetPointVelocity(hit.point);
            }
            var fwdSpeed = Mathf.Abs(Vector3.Dot(groundVelocity, fwdDirection));

            if (fwdSpeed + frictionPeak <= motorMax)
            {
                wheelSlip = absMotorSlip - fwdSpeed;
                if (wheelSlip < 0f)
                {
                    wheelSlip = 0f;
                }
                else if (autoMotorMax && wheelSlip > frictionPeak)
                {
                    wheelSlip = frictionPeak;
                }
            }
            else 
            {
                float peak;
                if (tractionV3)
                {
                    // tractionV3 fades the peak linearly from full at fwdSpeed = motorMax - peak
                    // to zero at maxSpeed: with motorMax 1, peak 0.3 and maxSpeed 40, a speed of
                    // 20.35 gives 0.15.
                    peak = Mathf.Lerp(frictionPeak, 0f, Mathf.InverseLerp(motorMax - frictionPeak, maxSpeed, fwdSpeed));
                }
                else
                {
                    peak = frictionPeak;
                }
                // Above the low-speed band, slip is the peak scaled by the share of motorMax
                // requested.
                wheelSlip = peak * absMotorSlip / motorMax;
            }

            if (motorSlip < 0f)
            {
                wheelSlip = -wheelSlip;
            }
        }
        else
        {
            wheelSlip = motorSlip;
        }

        // The brake is capped at the forward peak, then raised to at least handbrake times the
        // wheel's max slip.
        if (autoBrakeMax && brakeSlip > frictionPeak)
        {
            brakeSlip = frictionPeak;
        }

        brakeSlip = Mathf.Max(brakeSlip, handBrakeInput * frictionMax);

        if (motorInput == 0f)
        {
            // With no throttle, rolling resistance is added as brake slip divided by
            // brakeForceFactor: 0.075 / 1.5 = 0.05 with the defaults.
            brakeSlip += rollingFrictionSlip / brakeForceFactor;
        }

        if (!onGround)
        {
            var omega = Wheel.getWheelCollider().rpm * Mathf.Deg2Rad;
            // An airborne wheel gets extra brake that grows with the square of its rpm times
            // Deg2Rad: 100 rpm adds about 0.0016 with brakeForceFactor 1.5.
            brakeSlip += omega * omega * 0.0008f / brakeForceFactor;
        }

        Wheel.motorInput = wheelSlip;
        Wheel.brakeInput = brakeSlip;
    }

    /// <summary>
    /// Ackermann steering: the inner wheel takes steerMax * input, clamped to m_steerAngleMax. The
    /// outer wheel's cotangent is the inner's plus axle / wheelbase, both measured from world wheel
    /// positions. With the inner wheel at 30 degrees, an axle of 2 and a wheelbase of 4, that gives
    /// about 24.1 degrees.
    /// </summary>
    private void CalculateSteerAngles()
    {
        var axle = (WheelFL.transform.position - WheelFR.transform.position).magnitude;
        var wheelbase = (WheelFR.transform.position - WheelRR.transform.position).magnitude;

        if (steerInput > 0f)
        {
            m_steerR = steerMax * steerInput;
            if (m_steerR > m_steerAngleMax)
            {
                m_steerR = m_steerAngleMax;
            }
            m_steerL = Mathf.Rad2Deg * Mathf.Atan(1f / (Mathf.Tan((90f - m_steerR) * Mathf.Deg2Rad) + axle / wheelbase));
        }
        else if (steerInput < 0f)
        {
            // Mirror case for negative input: the left wheel is inner and the right angle comes
            // out negative.
            m_steerL = steerMax * steerInput;
            if (m_steerL < -m_steerAngleMax)
            {
                m_steerL = -m_steerAngleMax;
            }
            m_steerR = -Mathf.Rad2Deg * Mathf.Atan(1f / (Mathf.Tan((90f + m_steerL) * Mathf.Deg2Rad) + axle / wheelbase));
        }
        else
        {
            // Zero input centres both wheels whatever the limit is.
            m_steerL = 0f;
            m_steerR = 0f;
        }
    }

    /// <summary>
    /// Expose the initial constants to other components.
    /// </summary>
    public int GetInitFatigue()
    {
        return INIT_FATIGUE;
    }

    public int GetInitFuel()
    {
        return INIT_FUEL;
    }

    public int GetInitDamage()
    {
        return INIT_DAMAGE;
    }
}
