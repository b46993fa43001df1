/*
 * Builds the ground as a strip of quads whose top edge is a height profile and scrolls it left.
 * Each time it moves one segment, it shifts the heights one column left and asks GroundPatterns
 * for a new height at the right. GetPointOnGround interpolates that profile to give the height,
 * slope angle and normal at any x, and StarMgr is told about each new segment.
 */
using UnityEngine;

public class PointOnGround {
	public Vector2 position;
	public float angle;
	public Vector2 normal;
	public void Set(float x, float y, float a, float nx, float ny) {
		position = new Vector2(x, y);
		angle = Mathf.Rad2Deg*a;
		normal = new Vector2(nx, ny);
		normal.Normalize();
	}
}

public class Ground : MonoBehaviour {
	public int NumSegments;
	Vector3[] verts;
	int[] indices;
	Mesh mesh;
	float ScreenWidth;
	
	public float dx;
	float y;
	
	float height;
	Vector3 pos;
	
	GroundPatterns patterns;
	
	StarMgr stars;
	
	float oldY;
	float lastAngle;
	
	public void Init() {
		mesh = new Mesh();
		// NumSegments+2 columns of top and bottom vertex pairs, so one column lies past the right
		// edge; the bottom sits twice the visible height below the top.
		verts = new Vector3[2*(NumSegments+2)];
		indices = new int[6*(NumSegments+1)];
		pos = Vector3.zero;
		ScreenWidth = 2*Camera.main.orthographicSize*Camera.main.aspect;
		Debug.Log("SCREEN W="+ScreenWidth);
		float x = -ScreenWidth/2;
		dx = -2*x/(NumSegments);
		
		y = 0;
		height = -4*Camera.main.orthographicSize;
		for(int i=0 ; i<NumSegments+2 ; i++) {
			verts[2*i] = new Vector3(x, y, 0);
			verts[2*i+1] = new Vector3(x, y+height, 0);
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
			// Vertices alternate top and bottom, so each quad starts two vertices after the
			// previous one.
			tri++;
		}
		GetComponent<MeshFilter>().mesh = mesh;
		mesh.vertices = verts;
		mesh.triangles = indices;
		patterns = GetComponent<GroundPatterns>();
		patterns.Init(dx);
		stars = FindObjectOfType<StarMgr>();
	}
	
	public void Move(float speed) {
		pos.x -= speed * Time.deltaTime;
		if(pos.x <= -dx) {
			pos.x = 0;
			for(int i=0 ; i<verts.Length-2 ; i++) {
				// Copies each height from the column to its right; x coordinates stay fixed.
				verts[i].y = verts[i+2].y;
			}
			oldY = y;
			y = patterns.UpdateHeight(y);
			verts[verts.Length-2].y = y;
			verts[verts.Length-1].y = y+height;
			mesh.vertices = verts;
			mesh.RecalculateBounds();
			lastAngle = Mathf.Atan2(y-oldY, dx);
			// Passes the new segment's midpoint and its slope in radians.
			stars.SegmentAdded(verts[verts.Length-1].x - 0.5f*dx, 0.5f*(y+oldY), lastAngle);
		}
		transform.position = pos;
	}
	
	float perc; 
	int segment;
	float y0;
	float y1;
	float x0;
	float multx;
	PointOnGround pointOfInquiry = new PointOnGround();
	
	public PointOnGround GetPointOnGround(float x) {
		// Example with ScreenWidth 16, NumSegments 8 (dx 2), pos.x -0.5 and x 1: perc is 0.59375,
		// segment is 4, x0 is -0.5 and multx is 0.75, so y is y0 plus three quarters of y1-y0.
		perc = ((x-pos.x)/ScreenWidth) + 0.5f;
		segment = Mathf.FloorToInt(perc*NumSegments);
		y0 = verts[segment*2].y;
		y1 = verts[segment*2+2].y;
		x0 = pos.x + verts[segment*2].x;
		
		multx = (x-x0)/dx;
		
		// The normal (-(y1-y0), dx) is perpendicular to the slope (dx, y1-y0); the same
		// PointOnGround instance is returned on every call and overwritten by the next.
		pointOfInquiry.Set(x, pos.y + y0 + multx * (y1-y0), Mathf.Atan2(y1-y0, dx), -(y1-y0), dx);
		return pointOfInquiry; 
	}
}
