/*
 * Draws a row of evenly spaced vertical color stripes across the camera view as one mesh, scrolls
 * it sideways and fades its color between entries of colors. Init must run first: it builds the
 * mesh, parents the object to the main camera and picks a starting color. Move then runs each
 * frame, scrolling the stripes and calling UpdateColor, which eases toward any target set by
 * TransitionColor.
 */
using UnityEngine;

public class BackgroundControl : MonoBehaviour 
{
	public int numStripes;
	public float fillRate;
	public Vector3 pos = new Vector3();
	public float bgSpeed;
	public float transitionDuration;
	
	/// <summary>
	/// Starts at 1 so no transition runs until TransitionColor resets it to 0.
	/// </summary>
	float colorLerp = 1;
	float dx;
	Material myMaterial;
	Camera camera;
	
	public Color[] colors;
	Color currentColor;
	Color targetColor;
	int currColorIndex;
	
	public void Init() {
		camera = Camera.main;
		// One quad (four vertices, six indices) per stripe, plus one extra stripe that fills the
		// right edge while the row scrolls left.
		Vector3[] verts = new Vector3[4 * (numStripes + 1)];
		int[] indices = new int[6 * (numStripes + 1)];
		
		float w = 2*Camera.main.orthographicSize*Camera.main.aspect;
		float x = -0.5f*w;
		// Example: orthographicSize 5 and aspect 1.6 give w 16; with numStripes 8, dx is 2, and
		// fillRate 0.5 makes each stripe 1 unit wide.
		dx = w / numStripes;
		float dxFilled = fillRate*dx;
		
		float hy = Camera.main.orthographicSize;
		
		for(int i=0; i<=verts.Length-4 ; i+=4) {
			verts[i] = new Vector3(x, hy, 0);
			verts[i+1] = new Vector3(x, -hy, 0);
			verts[i+2] = new Vector3(x+dxFilled, hy, 0);
			verts[i+3] = new Vector3(x+dxFilled, -hy, 0);
			x += dx;
		}
		
		int tri = 0;
		for(int i=0; i<=indices.Length-6 ; i+=6)
		{
			indices[i] = tri;
			indices[i+1] = tri + 2;
			indices[i+2] = tri + 1;
			tri++;
			indices[i+3] = tri;
			indices[i+4] = tri + 1;
			indices[i+5] = tri + 2;
			// Each quad uses four consecutive vertices, so tri advances by four per stripe in
			// total.
			tri += 3;
		}
		Mesh m = new Mesh();
		GetComponent<MeshFilter>().mesh = m;
		m.vertices = verts;
		m.triangles = indices;
		transform.parent = Camera.main.transform;
		myMaterial = renderer.sharedMaterial;
		SetColor();
	}

	
	public void Move(float speed) {
		pos = transform.localPosition;
		pos.x -= bgSpeed * speed * Time.deltaTime;
		// Stripes repeat every dx, so snapping back after one full spacing looks seamless.
		if(pos.x <= -dx) {
			pos.Set(0, 0, transform.localPosition.z);
		}
		transform.localPosition = pos;
		UpdateColor();
	}
	
	void UpdateColor() {
		if(colorLerp < 1) {
			// Each frame moves currentColor a further colorLerp fraction toward targetColor, with
			// the factor growing from 0 over transitionDuration seconds.
			currentColor = Color.Lerp(currentColor, targetColor, colorLerp);
			colorLerp += Time.deltaTime/transitionDuration;
		}
		myMaterial.SetColor("_Color", currentColor);
		camera.backgroundColor = currentColor*1.1f;
	}
	
	int GetRandomColor() {
		// Adding 1 to colors.Length-1 and wrapping never returns the current index when there are
		// two or more colors; with 4 colors at index 2, adding 3 gives 5, wrapped to 1.
		currColorIndex += Random.Range(1, colors.Length);
		if(currColorIndex >= colors.Length) {
			currColorIndex -= colors.Length;
		}
		return currColorIndex;
	}
	
	public void SetColor() {
		currentColor = colors[GetRandomColor()];
	}
	
	public void TransitionColor() {
		targetColor = colors[GetRandomColor()];
		colorLerp = 0;
	}
}
