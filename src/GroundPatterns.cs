/*
 * Builds a smooth ground profile one segment at a time from a table of height patterns. Init must
 * run first, since it finds the GameManager and builds the table. Each UpdateHeight call takes the
 * current height and returns the next, easing along a half cosine toward a target set by the
 * current pattern step. When a pattern's steps run out, GetNewPattern picks another from a range
 * of rows set by the game's difficulty.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroundPatterns : MonoBehaviour {

	[SerializeField] private float minSegments;
	[SerializeField] private float maxSegments;
	[SerializeField] private int segmentCount;

	[SerializeField] private float maxY;

	private GameManager gameMgr;
	
	//Ground
	private float segCount = -1;
	private float targetY;
	private float y;
	//Curve
	private float curveCenterY;
	private float amplitudeY;
	private float totalSegments;
	private float fromAngle;

	[SerializeField] public Text debug;

	//Patterns
	private float[][] patterns;
	private int currPattern;
	private int currPatternIndex;
	private int startPatternsNum = 4;

	private int minIndex;
	private int maxIndex;
	private int index;

	public void Init(float _dx) {

		Debug.Log("DX="+_dx);

		gameMgr = FindObjectOfType<GameManager>();
		InitPatterns();

	}

	private void InitPatterns() {
		//patterns[X][even] - widths, [X][odd] - heights
		patterns = new float[22][];
		int count = 0;

		patterns[count] = new float[] {
			30f, 0.2f,
			30f,-0.2f,
			30f, 0.2f,
			30f,-0.2f
		};

		count +=2;

		patterns[count] = new float[] {
			20f, 0.15f,
			40f,-0.3f,
			40f, 0.3f,
			20f,-0.15f
		};

		count +=2;

		patterns[count] = new float[] {
			20f, 0.2f,
			20f, 0.2f,
			20f, 0.3f,
			20f, 0.2f,
			20f, 0.2f,
			20f, 0.3f
		};

		count +=2;

		patterns[count] = new float[] {
			40f, -1f,
			20f, 0.4f,
			20f,-0.4f,
			40f, 1f
		};

		count +=2;

		patterns[count] = new float[] {
			30f, 0.6f,
			30f, 0.6f,
			20f, 0.5f,
			20f,-0.5f,
			20f, 0.5f
		};

		count +=2;

		patterns[count] = new float[] {
			30f, 1,
			20f,-0.4f,
			10f, 0,
			20f,-0.4f,
			10f, 0,
			20f,-0.6f,
			10f, 0
		};

		count +=2;

		patterns[count] = new float[] {
			10f, 0,
			15f, -0.3f,
			10f, 0f,
			15f, -0.3f,
			20f, 0f,
			15f, 0.3f,
			10f, 0,
			15f, 0.4f
		};

		count +=2;

		patterns[count] = new float[] {
			30f, 0f,
			10f, 0.3f,
			10f, -0.3f,
			30f, 0f,
			10f, -0.3f,
			10f, 0.3f,
			20f, 0f
		};

		count +=2;

		patterns[count] = new float[] {
			15f, 0.3f,
			15f, -0.1f,
			15f, 0.3f,
			15f, -0.1f,
			15f, 0.3f,
			15f, -0.1f,
			15f, 0.3f,
			15f, -0.1f
		};

		count +=2;

		patterns[count] = new float[] {
			10f, 0.4f,
			10f, 0f,

			10f, 0.4f,
			10f, 0f,
			
			10f, -0.4f,
			10f, 0f,
			
			10f, -0.4f,
			10f, 0f,

			10f, 0.4f,
			10f, 0f,
			
			10f, 0.4f,
			10f, 0f
		};

		count +=2;

		patterns[count] = new float[] {
			20f, 1f,
			20f, -1f,
			20f, 0.75f,
			20f, -0.75f,
			20f, 1f,
			20f, -1f		
		};

		count +=2;

		// Each odd row copies the widths of the row before it and negates its heights, so 30, 0.2
		// becomes 30, -0.2.
		for (int i=0;i<patterns.Length-1;i+=2) {
			patterns[i+1] = new float[patterns[i].Length];

			for(int j=0;j<patterns[i].Length-1;j+=2) {
				patterns[i+1][j] = patterns[i][j];
				patterns[i+1][j+1] = -patterns[i][j+1];
			}
		}

		// The int overload of Random.Range excludes its upper bound, so play starts on row 0, 1 or
		// 2.
		currPattern = Random.Range(0, startPatternsNum-1);
		currPatternIndex = 0;

	}

	private void GetNextPattern() {
		// Wraps from the last row back to row 0.
		currPattern++;
		if(currPattern>=patterns.Length){
			currPattern -= patterns.Length;
		}

		currPatternIndex = 0;
	}

	private void GetNewPattern() {

		// With 22 rows and the upper bound excluded, the rows picked are 13 to 20 above 0.75, 8 to
		// 15 above 0.5, 4 to 11 above 0.25 and 1 to 7 otherwise.
		if(gameMgr.difficulty>0.75) {
			minIndex = Mathf.FloorToInt(0.66f*(patterns.Length-1));
			maxIndex = patterns.Length-1;
		}
		else if(gameMgr.difficulty>0.5) {
			minIndex = Mathf.FloorToInt(0.4f*(patterns.Length-1));
			maxIndex = Mathf.FloorToInt(0.8f*(patterns.Length-1));
		}
		else if(gameMgr.difficulty>0.25) {
			minIndex = Mathf.FloorToInt(0.2f*(patterns.Length-1));
			maxIndex = Mathf.FloorToInt(0.6f*(patterns.Length-1));
		}
		else {
			minIndex = 1;
			maxIndex = Mathf.FloorToInt(0.4f*(patterns.Length-1));

		}

		index = Random.Range(minIndex, maxIndex);
		Debug.Log("New Pattern = "+index);
		currPattern = index;
		currPatternIndex = 0;

	}

	public float UpdateHeight(float _y) {

		// segCount starts at -1, so the first call loads a step at once.
		segCount--;

		if (segCount < 0) {
			
			totalSegments = patterns[currPattern][currPatternIndex];
			
			float newRelY = patterns[currPattern][currPatternIndex+1];
			// The width sets how many calls the curve lasts, and the height is scaled by maxY; for
			// example, _y 0, height 0.2 and maxY 5 give targetY 1.
			targetY = _y + newRelY * maxY;
			Debug.Log("y="+_y+"TargetY = "+targetY);
			currPatternIndex += 2;
			
			// This step's values are already read, so a new pattern only affects the next step.
			if(currPatternIndex>=patterns[currPattern].Length-1) {
				GetNewPattern();
			}
			
			
			// The cosine then gives _y at 0 degrees and targetY at 180; for example, _y 0 and
			// targetY 1 give center 0.5 and amplitude -0.5.
			curveCenterY = 0.5f * (_y + targetY);
			amplitudeY = curveCenterY - targetY;
			segCount = totalSegments;
			
			fromAngle = 0f;

			Debug.Log("seg = "+totalSegments+" newRely "+newRelY);

			debug.text = "Patern: "+currPattern+"\nseg: "+totalSegments+"\ny: "+newRelY;
			
		}

		// The angle runs from 0 when segCount equals totalSegments to 180 at zero, so a step spans
		// totalSegments plus one calls; with 30 segments, 15 left gives 90 degrees and the
		// midpoint height.
		float angle = fromAngle + 180*(totalSegments-segCount)/totalSegments;
		y = curveCenterY + amplitudeY * Mathf.Cos(Mathf.Deg2Rad * angle);
		
		return y;

	}

}
