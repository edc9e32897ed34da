using UnityEngine;

/// <summary>
/// A fan block whose propeller spins only while a timer that Defence extends is running.
/// </summary>
public class CircleFan : Block
{
	public Vector3 speed;
	public float time;
	public Transform propeller;
	private bool isRotate = false;
	private float countTime = 0f;

    public override void Init(BlockType type, int strong, int color, bool isLock)
    {
		propeller.localEulerAngles = Vector3.zero;
	
		countTime = 0f;
		isRotate = false;
    }

	public override void Defence()
	{
		// Time adds up: two quick calls spin the propeller for about 2 × time seconds.
		countTime += time;
		isRotate = true;
	}

	void Update()
	{
		if (isRotate)
		{
			countTime -= Time.deltaTime;
			if (countTime < 0)
			{
				countTime = 0;
				isRotate = false;
			}
			else
			{
				
				propeller.Rotate(speed * Time.deltaTime);
			}
		}
	}
}
