/*
 * Drives a wheel-collider vehicle each frame. Update reads keyboard axes, button messages or
 * device tilt through usePeadals into steerButtons and speedButtons. It then derives EngineRPM
 * from the driven wheels' rpm times the current gear ratio, lets ShiftGears pick a gear, and
 * applies motor torque, brake torque and steer angle to the four WheelColliders. The On...Pressed
 * handlers set flags that usePeadals reads and clears at its end, so they last one frame.
 * OnPauseGame and OnResumeGame save and restore rigidbody velocities around a kinematic pause. If
 * both FrontWheelDrive and RearWheelDrive are set, the rear pair's values overwrite the front's in
 * EngineRPM and speed.
 */
using UnityEngine;

public class CarControll : MonoBehaviour
{
    /// <summary>
    /// Last accelerometer reading, kept so tilt steering holds its value on frames that bring no
    /// new acceleration event.
    /// </summary>
    private Vector3	mLastAccelerationEvent = new Vector3(0,0,0);

	public WheelCollider	FrontLeftWheel,FrontRightWheel;
	public WheelCollider	BackLeftWheel,BackRightWheel;

	public float			EngineTorque = 200;

	public float			MaxEngineRPM = 1750;
	public float			MinEngineRPM = 200;
	public float			BackMaxEngineRPM = -500;

	public float			brakeTorque = 200;
	public float			MaxEngineSoundPitch = 2.0f;
	public float			FrontWheelsMaxSteerAngle = 25;
	public float			BackWheelsFreeRunningBrakeTorque = 10;

	/// <summary>
	/// Update and ShiftGears index this with CurrentGear every frame, so it needs at least one
	/// entry.
	/// </summary>
	public float[]			GearRatio;
	public int				CurrentGear = 0;

	public float			EngineRPM;

	bool					bGasPressed = false;
	bool					bBrakePressed = false;
	bool					bSteerLeft = false;
	bool					bSteerRight = false;
	/// <summary>
	/// Starts true, so Update holds all wheels with 900000 brake torque until the body's speed
	/// truncates to 0; after that only Restart sets it again.
	/// </summary>
	bool					bBreak = true;

	/// <summary>
	/// Throttle in the range -1 to 1, positive forward and negative reverse, multiplied into motor
	/// torque.
	/// </summary>
	public float			speedButtons = 0;
	public float			steerButtons = 0;
	public float			speed = 0;

	public GameObject		MessageReceiver;
	bool					bPause = false;

	public bool				CameramoveUp = false;

	public float			CurrentFuel = 10f;
	public int				MaxFuel = 250;
	public int				IdleSpeedFuelUse = 50;
	public int				FuelUse = 200;

	Vector3					saveVelocity;
	Vector3					saveAngularVelocity;

	GameMain				gMain;

	GameObject 				lastCloseObject = null;
	public GameObject 		MassCenter;
	public AudioSource		engineSound;

	GlobalMain			gM = null;

    public bool			FrontWheelDrive = false;
	public bool			RearWheelDrive = false;
	// Use this for initialization
	void Start ()
	{
		EngineRPM = 0;
		// If no GlobalMain object exists, gM stays null and usePeadals falls back to keyboard and
		// button steering.
		MessageReceiver = GameObject.Find("Player");
		gMain = GameObject.Find("Player").GetComponent<GameMain>();
		GameObject gMainObject = GameObject.Find("GlobalMain");
		if (gMainObject)
		{
            gM = gMainObject.gameObject.GetComponent<GlobalMain>();
            // Scales a 0 to 100 setting to the 0 to 1 volume range, for example 75 becomes 0.75.
            engineSound.volume = gM.mGameData.SoundFxValue / 100f;
		}
	}
	public void Restart()
	{
		EngineRPM = 0;
		CurrentGear = 0;
		bBreak = true;
		CameramoveUp = false;
		// Clears the kinematic state a pause may have left, then zeroes motion so the car starts
		// held by bBreak again.
		this.rigidbody.isKinematic = false;
		this.rigidbody.velocity = new Vector3(0,0,0);
		this.rigidbody.angularVelocity = new Vector3(0,0,0);
		this.rigidbody.WakeUp();
	}
	void usePeadals()
	{
		// gM must be non-null to reach HandleGyroscope, which reads gM without checking it.
		if (gM == null || gM.bUseTiltSteering == false)
		{
	        if (Input.GetAxis("Horizontal")!=0)
			{
	            steerButtons = Input.GetAxis("Horizontal");
			}
		else
		{
	        if (bSteerRight)
			{
	            steerButtons+=0.1f;
	            if (steerButtons > 1.0f) steerButtons=1.0f;
	        }
	        if (bSteerLeft)
			{
	            steerButtons-=0.1f;
	            if (steerButtons < -1.0f) steerButtons=-1.0f;
	        }
	    }
	        // When no steer button is held, pulls steerButtons 0.1 toward zero per frame and snaps
	        // it to 0 at 0.1 or less; for example 0.35 becomes 0.25, 0.15, then 0.
	        if ((!bSteerLeft && !bSteerRight) && steerButtons!=0)
			{
	            if (steerButtons>0) steerButtons-=0.1f;
	            if (steerButtons<0) steerButtons+=0.1f;
	            if (Mathf.Abs(steerButtons)<=0.1) steerButtons=0;
	        }
		}
		else
		{
			HandleGyroscope();
		}

	        // With no button flags the Vertical axis sets the throttle directly. Pressing against
	        // the current direction brakes the driven wheels, zero input applies the small
	        // free-running torque, and other input releases all four.
	        if (!bBrakePressed && !bGasPressed)
			{
	            speedButtons = Input.GetAxis("Vertical");
				if (speedButtons>0)
				{
					gMain.bGasPressed = true;
				}
				else
				{
					gMain.bGasPressed = false;
				}
				// EngineRPM here is still the previous frame's value, because Update recomputes it
				// only after usePeadals returns.
				if (EngineRPM < 0 && speedButtons> 0)
				{
					if (FrontWheelDrive)
					{
						FrontLeftWheel.brakeTorque = brakeTorque;
						FrontRightWheel.brakeTorque = brakeTorque;
					}
					if (RearWheelDrive)
					{
						BackLeftWheel.brakeTorque = brakeTorque;
						BackRightWheel.brakeTorque = brakeTorque;
					}
				}
				else
				if (EngineRPM > 0 && speedButtons< 0)
				{
					if (FrontWheelDrive)
					{
						FrontLeftWheel.brakeTorque = brakeTorque;
						FrontRightWheel.brakeTorque = brakeTorque;
					}
					if (RearWheelDrive)
					{
						BackLeftWheel.brakeTorque = brakeTorque;
						BackRightWheel.brakeTorque = brakeTorque;
					}

				}
				else
				if (speedButtons == 0)
				{
					if (FrontWheelDrive)
					{
						FrontLeftWheel.brakeTorque = BackWheelsFreeRunningBrakeTorque;
						FrontRightWheel.brakeTorque = BackWheelsFreeRunningBrakeTorque;
					}
					if (RearWheelDrive)
					{
						BackLeftWheel.brakeTorque = BackWheelsFreeRunningBrakeTorque;
						BackRightWheel.brakeTorque = BackWheelsFreeRunningBrakeTorque;
					}
				}
				else
				{
					FrontLeftWheel.brakeTorque = 0;
					FrontRightWheel.brakeTorque = 0;
					BackLeftWheel.brakeTorque = 0;
					BackRightWheel.brakeTorque = 0;
				}
	        }
	        else
			{
	            gMain.bGasPressed = bGasPressed;
	            // Button mode ramps the throttle by 0.1 per frame, clamped to 1 or -1. Gas while
	            // EngineRPM is negative, or brake while it is positive, brakes the driven wheels;
	            // otherwise all four are released.
	            if (bGasPressed)
				{
	                speedButtons+=0.1f;
	                if (speedButtons > 1.0f) speedButtons=1.0f;
					if (EngineRPM < 0)
					{
						if (FrontWheelDrive)
						{
							FrontLeftWheel.brakeTorque = brakeTorque;
							FrontRightWheel.brakeTorque = brakeTorque;
						}
						if (RearWheelDrive)
						{
							BackLeftWheel.brakeTorque = brakeTorque;
							BackRightWheel.brakeTorque = brakeTorque;
						}
						
					}
					else
					{
						FrontLeftWheel.brakeTorque = 0;
						FrontRightWheel.brakeTorque = 0;
						BackLeftWheel.brakeTorque = 0;
						BackRightWheel.brakeTorque = 0;
					}
				}
				if (bBrakePressed)
				{
	                speedButtons-=0.1f;
	                if (speedButtons < -1.0f) speedButtons=-1.0f;
					if (EngineRPM > 0)
					{
						if (FrontWheelDrive)
						{
							FrontLeftWheel.brakeTorque = brakeTorque;
							FrontRightWheel.brakeTorque = brakeTorque;
						}
						if (RearWheelDrive)
						{
							BackLeftWheel.brakeTorque = brakeTorque;
							BackRightWheel.brakeTorque = brakeTorque;
						}
					}
					else
					{
						FrontLeftWheel.brakeTorque = 0;
						FrontRightWheel.brakeTorque = 0;
						BackLeftWheel.brakeTorque = 0;
						BackRightWheel.brakeTorque = 0;
					}

				}

			}
	        // Clearing the flags means a button must be reported again before each frame to keep
	        // acting.
	        bGasPressed = false;
	        bBrakePressed = false;
	        bSteerLeft = false;
	        bSteerRight = false;
	}
    public float GetCurrSpeed()
    {
        return speed;
    }
	void CalculateSpeed()
	{
		if (FrontWheelDrive)
		{
			// Example: driven-wheel average 100 rpm and radius 0.5 give 200, then 200 * 2 * 3.6 *
			// 60 / 1000 = 86.4.
			float av = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2;
			float circumference = av / FrontLeftWheel.radius;
			speed = circumference * 2 * 3.6f * 60 / 1000;
		}
		if (RearWheelDrive)
		{
			float av = (BackLeftWheel.rpm + BackRightWheel.rpm) / 2;
			float circumference = av / BackLeftWheel.radius;
			speed = circumference * 2 * 3.6f * 60 / 1000;
		}
	}

	void OnPauseGame()
	{
		// Unity's overloaded equality makes this true for a destroyed component, so a pause
		// message reaching a destroyed car does nothing.
		if (this == null) return;
		// Velocities are saved before the body turns kinematic so OnResumeGame can restore its
		// motion.
		saveVelocity = rigidbody.velocity;
		saveAngularVelocity = rigidbody.angularVelocity;
		rigidbody.isKinematic = true;
		bPause = true;
	}
	
	void OnResumeGame()
	{
		if (this == null) return;
		bPause = false;
		rigidbody.isKinematic = false;
		rigidbody.velocity = saveVelocity;
		rigidbody.angularVelocity = saveAngularVelocity;
		rigidbody.WakeUp();
	}

	/// <summary>
	/// Zeroes motion and motor torque and locks all four wheels with 900000 brake torque; Update
	/// calls it every frame once the level is complete.
	/// </summary>
	public void StopTractor()
	{
		rigidbody.velocity = new Vector3(0,0,0);
		rigidbody.angularVelocity = new Vector3(0,0,0);
		FrontLeftWheel.motorTorque = 0;
		FrontRightWheel.motorTorque = 0;
		BackLeftWheel.motorTorque = 0;
		BackRightWheel.motorTorque = 0;
		FrontLeftWheel.brakeTorque = 900000;
		FrontRightWheel.brakeTorque = 900000;
		BackLeftWheel.brakeTorque = 900000;
		BackRightWheel.brakeTorque = 900000;
	}

    // Update is called once per frame
    void Update ()
    {
		// After the level ends the car brakes until EngineRPM is no longer positive, then is
		// pinned in place by StopTractor every frame, with no input or torque after it.
		if (gMain != null && gMain.gM != null && gMain.gM.IsLevelCompletted)
		{
			if (EngineRPM > 0)
			{
				bBrakePressed = true;
			}
			else
			{
			EngineRPM = 0;
			StopTractor();
			return;
			}
		}
		// Keeps the rigidbody's center of mass on the MassCenter object's local position,
		// assigning only when it has changed.
		if (rigidbody.centerOfMass != MassCenter.transform.localPosition)
			rigidbody.centerOfMass = MassCenter.transform.localPosition;
		// While paused, the engine sound stops and no input, torque or steering is applied.
		if (bPause)
		{
			if (engineSound.isPlaying)
				engineSound.Pause();
			return;
		}
		if (!engineSound.isPlaying) 
			engineSound.Play();
		usePeadals();
		// Releases the initial hold once speed is below 1, since the int cast truncates any
		// magnitude under 1 to 0.
		if ((int)this.rigidbody.velocity.magnitude == 0 && bBreak)
		{
			bBreak = false;
			FrontLeftWheel.brakeTorque = 0;
			FrontRightWheel.brakeTorque = 0;
			BackLeftWheel.brakeTorque = 0;
			BackRightWheel.brakeTorque = 0;
		}

		// Example: driven-wheel average 100 rpm in a gear with ratio 4 gives EngineRPM 400.
		if (FrontWheelDrive)
        	EngineRPM = ((FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2) * GearRatio[CurrentGear];
		if (RearWheelDrive)
        	EngineRPM = ((BackLeftWheel.rpm + BackRightWheel.rpm) / 2) * GearRatio[CurrentGear];

        ShiftGears();

		// Cuts the throttle for this frame once EngineRPM passes MaxEngineRPM forward or
		// BackMaxEngineRPM in reverse.
		if (EngineRPM > MaxEngineRPM)
		{
			speedButtons = 0;
		}
		if (EngineRPM < BackMaxEngineRPM)
		{
			speedButtons = 0;
		}

        // Example: EngineRPM 875 with MaxEngineRPM 1750 gives pitch 1.5, capped at
        // MaxEngineSoundPitch.
        audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1;
        if (audio.pitch > MaxEngineSoundPitch) audio.pitch = MaxEngineSoundPitch;

		if (!bBreak)
		{
			if (FrontWheelDrive)
			{
				// Example: EngineTorque 200, ratio 4 and throttle 0.5 give 25, so lower ratios
				// give more torque per wheel.
				FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * speedButtons;
				FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * speedButtons;
			}
			if (RearWheelDrive)
			{
				BackLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * speedButtons;
				BackRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * speedButtons;
			}

		}
		else
		{
			FrontLeftWheel.motorTorque = 0;
			FrontRightWheel.motorTorque = 0;
			FrontLeftWheel.brakeTorque = 900000;
			FrontRightWheel.brakeTorque = 900000;
			BackLeftWheel.motorTorque = 0;
			BackRightWheel.motorTorque = 0;
			BackLeftWheel.brakeTorque = 900000;
			BackRightWheel.brakeTorque = 900000;
		}

        // Example: 25 degrees maximum at steerButtons 0.5 gives 12.5 degrees; only the front
        // wheels steer.
        FrontLeftWheel.steerAngle = FrontWheelsMaxSteerAngle * steerButtons;
        FrontRightWheel.steerAngle = FrontWheelsMaxSteerAngle * steerButtons;
    }
    public void ShiftGears()
    {
		// Upshift search runs from index 0 and takes the first gear whose ratio puts wheel rpm
		// below MaxEngineRPM. For example, at 500 wheel rpm with ratios 4, 2, 1 it rejects 2000
		// and picks gear 1 at 1000. If no gear fits, CurrentGear is unchanged.
		if (EngineRPM >= MaxEngineRPM)
		{
            var AppropriateGear = CurrentGear;
            for (var i = 0; i < GearRatio.Length; i++)
			{
				if (FrontWheelDrive && (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[i] < MaxEngineRPM)
				{
					AppropriateGear = i;
					break;
				}
				if (RearWheelDrive && (BackLeftWheel.rpm + BackRightWheel.rpm) / 2 * GearRatio[i] < MaxEngineRPM)
				{
					AppropriateGear = i;
					break;
				}
            }
            CurrentGear = AppropriateGear;
        }

        // Downshift search runs from the last index and takes the first gear that puts wheel rpm
        // above MinEngineRPM; negative reverse rpm also enters this branch.
        if (EngineRPM <= MinEngineRPM)
		{
            var AppropriateGear = CurrentGear;
            for (var j = GearRatio.Length - 1; j >= 0; j--)
			{
				if (FrontWheelDrive && (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[j] > MinEngineRPM)
				{
					AppropriateGear = j;
					break;
				}
				if (RearWheelDrive && (BackLeftWheel.rpm + BackRightWheel.rpm) / 2 * GearRatio[j] > MinEngineRPM)
				{
					AppropriateGear = j;
					break;
				}
            }
            CurrentGear = AppropriateGear;
        }


    }
    /// <summary>
    /// Each handler only sets a flag, which the next usePeadals call reads and then clears.
    /// </summary>
    void OnGasPressed()
    {
        bGasPressed = true;
    }
    void OnBrakePressed()
    {
        bBrakePressed = true;
    }
    void OnTurnLeftPressed()
    {
        bSteerLeft = true;
    }
    void OnTurnRightPressed()
    {
        bSteerRight = true;
    }

    private void HandleGyroscope()
    {
		// Only the first acceleration event of the frame is used.
		if (Input.accelerationEvents.Length>0)
			mLastAccelerationEvent = Input.accelerationEvents[0].acceleration;
		if (!bPause)
		{
			// Sideways tilt scaled by TiltSensitivity * 5 / 100; a dead zone of 0.01 keeps small
			// tilts from steering. Example: x = 0.2 with sensitivity 50 gives tiltSteer = -0.5 and
			// steerButtons 0.5.
			float tiltSteer = -mLastAccelerationEvent.x * (gM.TiltSensitivity * 5.0f) / 100;
			if ((tiltSteer < -0.01f) || (tiltSteer >0.01f))
			{
				if (tiltSteer>0)
					bSteerLeft = true;
				else
					bSteerRight = true;
				steerButtons = -tiltSteer;
			}		
			else
				steerButtons = 0;
		}
    }
}
