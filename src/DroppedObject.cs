/*
 * Drives a dropped pickup, such as a coin spawned by DropManager, which sets it up through
 * SendMessage calls to SetCoin, SetStartPosition and SetDestination. It bounces toward its
 * destination with shrinking hops and becomes collectible after its first landing. Once eaten, it
 * credits its coins to the local player, then rises and spins faster until it hides itself. If it
 * is not eaten, the blink coroutine started on landing flashes the mesh and then destroys the
 * object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/Level/DroppedObject")]
public class DroppedObject : MonoBehaviour
{
	private enum STATE
	{
		NONE_EATABLE = 0,
		EATABLE = 1,
		EATEN = 2
	};

	private const float g_ = 12.6f;

	private float v0_;
	private float t_;

	private Vector3 startPosition_;
	private Vector3 destPosition_;

	private Vector3 offsetPosition_;

	private float speed_;
	private float delta_;
	private float rotY_;
	public float rotationSpeed = 1.0f;

	private STATE state_ = STATE.NONE_EATABLE;

	private int coin_;

	private bool awakeBox;

	private GimmickType gimmickType;

	// Use this for initialization
	void Start () 
	{
		// Start leaves the setter fields alone, so setup done right after Instantiate survives it.
		rotY_ = UnityEngine.Random.Range(0f, 360f);
		state_ = STATE.NONE_EATABLE;
		offsetPosition_ = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdatePosition();
		UpdateRotation();
	}

	void Init(GimmickType type)
	{
		gimmickType = type;
	}

	private void UpdatePosition()
	{
		if (state_ != STATE.EATEN)
		{
			delta_ += speed_ * Time.deltaTime;
			Vector3 p = Vector3.Lerp(startPosition_, destPosition_, delta_);

			p.y = GetY();

			// The magnet pull applies only to coin pickups, only after horizontal travel is
			// complete, and only when GoldenBellManager.Grade is at least 0.
			if (STATE.EATABLE == state_ &&
				GoldenBellManager.Grade > -1 &&
				0 < coin_ &&
				delta_ > 1.0f)
			{
				GameObject player = LevelManager.instance.GetMyPlayer();
				if (null != player)
				{
					Vector3 dir = player.transform.position - transform.position;
					float sqrMag = dir.sqrMagnitude;
					// The offset grows by 0.1 per frame toward the player, and the pickup is eaten
					// within about 0.71 units, the square root of 0.5.
					if (sqrMag < Mathf.Pow(CommonConst.GoldBoxMagnetDist, 2))
					{
						dir.Normalize();
						offsetPosition_ += (dir * 0.1f);

						if (sqrMag < 0.5f)
						{
							Eat();
						}
					} // if
				} // if
			} // if

			transform.position = p + offsetPosition_;
		}
		else
		{
			Vector3 p = transform.position;
			p.y += 0.1f;
			transform.position = p;		

			// After being eaten it rises 0.1 per frame, hides once it is 2.5 above its start
			// height, and schedules DestoryObj two seconds later.
			if (p.y > startPosition_.y + 2.5f)
			{
				gameObject.SetActive(false);
				Invoke("DestoryObj", 2.0f);
			}
		}
	}
	
	void DestoryObj()
	{
		Destroy (gameObject);
	}

	private void UpdateRotation()
	{
		if (STATE.EATEN != state_)
		{
			rotY_ += Time.deltaTime * 360.0f;
		}
		else
		{
			rotY_ += Time.deltaTime * 720.0f;
		}

		if (rotationSpeed > 0f)
		{
			this.transform.rotation = Quaternion.AngleAxis(rotY_ * rotationSpeed, Vector3.up);
		}
	}

	private float GetY()
	{
		t_ += Time.deltaTime;

		float y = v0_ * t_ - 6.3f * t_ * t_;
		if (y < 0.0f)
		{
			// 0.8이하로 튕김 높이 높이 점점 느려짐
			float reflect = 0.7f;
			// Example: a launch speed of 8 becomes 5.6, then 3.92, so each hop is lower and
			// shorter.
			v0_ *= reflect;
			y = 0;
			t_ = 0;

			state_ = STATE.EATABLE;
			// Every landing starts another BlinkRoutine; the StopCoroutine by name in Eat stops
			// all of them.
			StartCoroutine("BlinkRoutine");
		}

		return y + startPosition_.y;
	}

	private void SetStartPosition(Vector3 startPosition)	
	{
		startPosition_ = startPosition;
	}

	private void SetDestination(Vector3 destPosition)
	{
		destPosition_ = destPosition;

		v0_ = UnityEngine.Random.Range(4f, 10f);
		// Uses the same landing-time formula as DroppedCrack; the speed is the inverse of the
		// first hop's flight time.
		float udtime = ((v0_ + Mathf.Sqrt((v0_ * v0_) + 25.2f *( startPosition_.y - destPosition.y))) / g_);

		speed_ = (1f / udtime);
	}

	private void SetCoin(int coin)
	{
		coin_ = coin;
	}

	private void SetAwakeBox(bool isAwake)
	{
		awakeBox = isAwake;
	}

	void OnTriggerEnter(Collider other)
	{
		// Only the local player's object can collect the pickup, and only while it is EATABLE.
		if (other.gameObject == LevelManager.instance.GetMyPlayer())
		{
			if(state_ == STATE.EATABLE)
			{
				Eat();
			}
		}
	}

	void OnTriggerStay(Collider other)
	{
		OnTriggerEnter(other);
	}

	void Eat()
	{	
		state_ = STATE.EATEN;
		if ( 0 < coin_ )
		{
			LevelManager.instance.GetMyPlayerAI().AddCoin(coin_);
		}

		MeshRenderer renderer = GetComponentInChildren<MeshRenderer>();
		// Shows the mesh in case blinking left it hidden at the moment it was eaten.
		renderer.enabled = true;
		
		var audio = GetComponent<AudioSource>();
		AudioManager.PlaySFX(audio);
		
		StopCoroutine("BlinkRoutine");
	}

	IEnumerator BlinkRoutine()
	{
		// Gold boxes wait 4 s before blinking, coinless drops 12 s and coin drops 2 s; all of them
		// then blink for 3 s. Awake boxes wait 3 s and blink for 2 s.
		if (!awakeBox)
		{
			if (GimmickType.GoldBox == gimmickType)
			{
				yield return new WaitForSeconds(2f);
			}
			else if (0 == coin_)
			{
				yield return new WaitForSeconds(10f);
			}
			
			yield return new WaitForSeconds(2f);
			
			float timeStamp = Time.time;
			
			MeshRenderer renderer = GetComponentInChildren<MeshRenderer>();
			
			while (Time.time - timeStamp < 3f)
			{
				// n counts 0.1 s steps; even steps show the mesh and odd steps hide it, giving
				// five on-off cycles per second.
				int n = Mathf.FloorToInt((Time.time - timeStamp) / 0.1f);
				if (n % 2 == 0)
				{
					renderer.enabled = true;
				}
				else
				{
					renderer.enabled = false;
				}
				
				yield return 0;
			}
		}
		else
		{
			yield return new WaitForSeconds(3f);
			
			float timeStamp = Time.time;
			
			MeshRenderer renderer = GetComponentInChildren<MeshRenderer>();
			
			while (Time.time - timeStamp < 2f)
			{
				int n = Mathf.FloorToInt((Time.time - timeStamp) / 0.1f);
				if (n % 2 == 0)
				{
					renderer.enabled = true;
				}
				else
				{
					renderer.enabled = false;
				}
				
				yield return 0;
			}
		}
		Destroy(gameObject);
	}
}
