/*
 * Loads a dartboard's measurements from a plist resource and answers queries about points on its
 * face. Points are 2D, with the centre at the origin, and angles run clockwise from straight up
 * toward +x. NumberAtPoint turns a point into a score from its angular segment and radial ring.
 * MatrixForNumber goes the other way, giving a spot inside a chosen score. CollisionAtPoint
 * classifies a dart tip against the segment and ring wires and returns a push-out offset that Dart
 * applies. Awake must have loaded the Standard specs before any query runs.
 */
using System;
using System.Collections;
using UnityEngine;
using QUAVITO.DataIO;

public class DartboardController : MonoBehaviour
{
    #region Properties

    /// <summary>
    /// Board measurements read from the specs. Wire hits use wireThickness for the side of a wire
    /// and wirePointThickness for its ridge.
    /// </summary>
    protected float radius, thickness, wireThickness, wirePointThickness;
    protected float segmentInnerRingRadius, segmentOuterRingRadius;
    /// <summary>
    /// Segment numbers in clockwise order, stored as boxed ints; indexes from SegmentIndexAtPoint
    /// select from this list.
    /// </summary>
    protected ArrayList numberSegments;
    /// <summary>
    /// Ring tables keyed by name, including Double, Treble, Upper Single and Outer Bull. Each has
    /// Inner Radius, Outer Radius and Multiplier, and may have a Single Override.
    /// </summary>
    protected Hashtable multiplierRings;
    #endregion Properties 

    #region Init 

    /// <summary>
    /// Parses the plist on each call. Returns null if parsing fails; a key with no entry also gives
    /// null.
    /// </summary>
    static Hashtable DartboardSpecsForKey(string key)
    {
        Hashtable dartboards = null;
        if (!PListManager.ParsePListFileInResourceFolder("XML Files/dartboards", ref dartboards)) {
            return null;
        }
        return (Hashtable)dartboards[key];
    }

    void Awake()
    {
        Hashtable dartboardSpecs = DartboardSpecsForKey("Standard");

        // Each value is unboxed as a float, so the plist must store these entries as real numbers.
        radius = (float)dartboardSpecs["Board Radius"];
        thickness = (float)dartboardSpecs["Board Thickness"];
        wireThickness = (float)dartboardSpecs["Wire Thickness"];
        wirePointThickness = (float)dartboardSpecs["Wire Point Thickness"];

        segmentInnerRingRadius = (float)dartboardSpecs["Segment Inner Ring Radius"];
        segmentOuterRingRadius = (float)dartboardSpecs["Segment Outer Ring Radius"];
        numberSegments = (ArrayList)dartboardSpecs["Number Segments"];
        multiplierRings = (Hashtable)dartboardSpecs ["Multiplier Areas"];
    }

    #endregion 

    #region Locations

    public ArrayList SegmentNumbers { get { return numberSegments; } }

    public float Radius { get { return radius; } }

    /// <summary>
    /// The face sits half the board's thickness toward -z from the transform's centre.
    /// </summary>
    public float FaceZPos { get { return transform.position.z - thickness * 0.5f; } }

    /// <summary>
    /// The segment supplies the single value and the ring supplies the multiplier. A ring's Single
    /// Override replaces the segment's number. A point outside every segment and ring keeps the
    /// defaults of a new DartboardNumber.
    /// </summary>
    public DartboardNumber NumberAtPoint(Vector2 point)
    {
        DartboardNumber number = new DartboardNumber();

        int index = SegmentIndexAtPoint(point);
        if (index >= 0) {
            number.singleValue = (int)numberSegments[index];
        }

        Hashtable multiplierRing = MultiplierRingAtPoint(point);
        if (multiplierRing != null) {
            number.multiplier = (int)multiplierRing["Multiplier"];
            if (multiplierRing.ContainsKey("Single Override")) {
                number.singleValue = (int)multiplierRing["Single Override"];
            }
        }

        return number;
    }

    /// <summary>
    /// Walks the segments clockwise from a left edge half a segment past vertical. With 20 segments
    /// each spans 18°, and index 0 covers 9–27°. Angles below 9 get 360 added, so the last index
    /// covers 351–369° and catches the wrap at the top. A point exactly on a shared edge goes to
    /// the earlier index. The out angles are the edges of the segment found.
    /// </summary>
    public int SegmentIndexAtPoint(Vector2 point, out float leftEdgeAngle, out float rightEdgeAngle)
    {
        rightEdgeAngle = 0;

        float segmentAngle = 360f / numberSegments.Count;
        //first segment starts at half an angle from vertical
        leftEdgeAngle = segmentAngle * 0.5f;

        // The arguments are swapped so that 0° is straight up and angles grow toward +x.
        float pointAngle = Mathf.Atan2(point.x, point.y) * Mathf.Rad2Deg;
        if (pointAngle < leftEdgeAngle) {
            pointAngle += 360;
        }

        for (int i = 0; i < numberSegments.Count; i++) {
            rightEdgeAngle = leftEdgeAngle + segmentAngle;
            if (pointAngle >= leftEdgeAngle && pointAngle <= rightEdgeAngle) {
                return i;
            }
            leftEdgeAngle += segmentAngle;
        }
        return -1;
    }

    public int SegmentIndexAtPoint(Vector2 point)
    {
        float leftEdgeAngle = 0;
        float rightEdgeAngle = 0;
        return SegmentIndexAtPoint(point, out leftEdgeAngle, out rightEdgeAngle);

    }

    /// <summary>
    /// Returns the first ring whose radius band, bounds included, contains the point's distance
    /// from the centre. Hashtable key order is unspecified, so a distance on a shared boundary can
    /// match either ring. Returns null outside every ring.
    /// </summary>
    public Hashtable MultiplierRingAtPoint(Vector2 point)
    {
        float pointMagnitude = point.magnitude;

        foreach (string key in multiplierRings.Keys) {
            Hashtable ring = (Hashtable)multiplierRings [key];
            float r1 = (float)ring ["Inner Radius"];
            float r2 = (float)ring ["Outer Radius"];
            if (pointMagnitude >= r1 && pointMagnitude <= r2) {
                return ring;
            }
        }
        return null;
    }

    /// <summary>
    /// First places a point straight up at height zPos.y on the face plane, then rotates it
    /// clockwise to the segment. An outer bull gets the middle of its ring with no rotation, and
    /// numbers up to 20 choose a ring by multiplier. A number absent from the segment list keeps
    /// the identity rotation.
    /// </summary>
    public Matrix4x4 MatrixForNumber(DartboardNumber number)
    {
        Vector3 zPos = new Vector3(0, 0, FaceZPos);
        Quaternion rotation = Quaternion.identity;
        if (number.singleValue == 25 && number.multiplier == 1) {
            Hashtable multiplierRing = (Hashtable)multiplierRings ["Outer Bull"];
            float innerRadius = (float)multiplierRing ["Inner Radius"];
            float outerRadius = (float)multiplierRing ["Outer Radius"];
            zPos.y = Mathf.Lerp(innerRadius, outerRadius, 0.5f);
        }
        if (number.singleValue <= 20) {
            Hashtable ring = null;
            switch (number.multiplier) {
            case 2:
                ring = (Hashtable)multiplierRings ["Double"];
                break;
            case 3:
                ring = (Hashtable)multiplierRings ["Treble"];
                break;
            default:
                ring = (Hashtable)multiplierRings ["Upper Single"];
                break;
            }

            float innerRadius = (float)ring ["Inner Radius"];
            float outerRadius = (float)ring ["Outer Radius"];

            //hackity hack hack - arbitrary choice to use the top half of the Single Ring instead of the Bottom half
            if (number.multiplier != 1) {
                // Doubles and trebles use the middle of their ring. Singles use a quarter of the
                // way out through Upper Single.
                zPos.y =  innerRadius + (outerRadius - innerRadius) * 0.5f;
            }else {
                zPos.y =  innerRadius + (outerRadius - innerRadius) * 0.25f;
            }

            int i = 0;
            foreach (int segmentNumber in numberSegments) {
                if (segmentNumber == number.singleValue) {
                    // A negative angle about z turns up toward +x. Index i turns by i+1 steps, so
                    // with 20 segments index 0 turns -18°, the centre of its 9–27° span, and index
                    // 19 turns a full -360°.
                    float segmentAngle = -360f / numberSegments.Count;
                    float angle = (i + 1) * segmentAngle;
                    rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                    break;
                }
                i++;
            }
        }
        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotation, Vector3.one);
        // Post-multiplying applies the translation to the point first and the rotation second.
        matrix *= Matrix4x4.TRS(zPos, Quaternion.identity, Vector3.one);

        return matrix;
    }

    public Vector3 PointForNumber(DartboardNumber number)
    {
        return MatrixForNumber(number).MultiplyPoint(Vector3.zero);
    }
    #endregion 

    #region Collisions 

    /// <summary>
    /// Runs both wire tests and adds their offsets. The result ranks OutsideBoard over WirePoint
    /// over WireEdge over Bristle.
    /// </summary>
    public eDartboardCollision CollisionAtPoint(Vector2 targetPoint, float tipRadius, out Vector2 adjustment)
    {
        Vector2 segmentAdjustment = Vector2.zero;
        Vector2 ringAdjustment = Vector2.zero;

        eDartboardCollision segmentCollision = SegmentCollisionAtPoint(targetPoint, tipRadius, out segmentAdjustment);
        eDartboardCollision ringCollision = RingCollisionAtPoint(targetPoint, tipRadius, out ringAdjustment);

        adjustment = segmentAdjustment + ringAdjustment;

        if (segmentCollision == eDartboardCollision.OutsideBoard || ringCollision == eDartboardCollision.OutsideBoard) {
            return eDartboardCollision.OutsideBoard;
        }
        if (segmentCollision == eDartboardCollision.WirePoint || ringCollision == eDartboardCollision.WirePoint) {
            return eDartboardCollision.WirePoint;
        }
        if (segmentCollision == eDartboardCollision.WireEdge || ringCollision == eDartboardCollision.WireEdge) {
            return eDartboardCollision.WireEdge;
        }
        return eDartboardCollision.Bristle;
    }

    /// <summary>
    /// Points outside the numbered band skip the radial wires, so the bull area cannot hit a
    /// segment wire.
    /// </summary>
    eDartboardCollision SegmentCollisionAtPoint(Vector2 point, float tipRadius, out Vector2 adjustment)
    {
        adjustment = Vector2.zero;

        //first get border positions for point
        float magnitude = point.magnitude;
        if (magnitude < segmentInnerRingRadius || magnitude > segmentOuterRingRadius) {
            return eDartboardCollision.Bristle;
        }

        float leftAngle = 0;
        float rightAngle = 0;
        if (SegmentIndexAtPoint(point, out leftAngle, out rightAngle) < 0) {
            return eDartboardCollision.OutsideBoard;
        }

        // Both edges of the found segment are tested and the first wire hit wins. When neither
        // edge hits, adjustment is left at zero by the bristle result.
        float [] testAngles = new float[]{ leftAngle, rightAngle };

        foreach (float edgeAngle in testAngles) {

            //http://www.lighthouse3d.com/tutorials/maths/vector-projection/
            Vector2 edgeVec = new Vector2(Mathf.Sin(edgeAngle * Mathf.PI / 180f), Mathf.Cos(edgeAngle * Mathf.PI / 180f));
            float dist = Vector2.Dot(point, edgeVec);
            edgeVec *= dist;
            //now find the closest point on the segment edge line to the target point
            Vector2 distanceVec = point - edgeVec;
            // eval dist to wire

            eDartboardCollision collisionType = CollisionTypeWithWire(distanceVec, tipRadius, out adjustment);
            if (collisionType == eDartboardCollision.WirePoint || collisionType == eDartboardCollision.WireEdge) {
                return collisionType;//wire edge or closest to corner
            }
        }

        return eDartboardCollision.Bristle;
    }

    /// <summary>
    /// Tests the inner and outer wires of the ring that contains the point, and reports
    /// OutsideBoard when no ring contains it.
    /// </summary>
    eDartboardCollision RingCollisionAtPoint(Vector2 point, float tipRadius, out Vector2 adjustment)
    {
        adjustment = Vector2.zero;

        Hashtable ring = MultiplierRingAtPoint(point);
        if (ring == null) {
            return eDartboardCollision.OutsideBoard;
        }

        //hackity hack hack
        if (point.magnitude < 0.1f) {
            // Points within 0.1 of the centre count as bristle before any wire test.
            return eDartboardCollision.Bristle;
        }

        float r1 = (float)ring ["Inner Radius"];
        float r2 = (float)ring ["Outer Radius"];

        // A ring that starts at the centre has no inner wire, so r1 is moved to twice r2. For
        // example, with r2 = 5, r1 becomes 10, and a point at radius 3 is 7 away from it.
        if (r1 <= Mathf.Epsilon) {
            r1 = r2 * 2.0f;
        }

        float [] radii = new float[]{ r1, r2 };

        foreach (float r in radii) {
            // Subtracting the point's projection onto the circle of radius r leaves the radial
            // offset from that wire.
            Vector2 closestPointOnRadius = (point - point.normalized * r);

            eDartboardCollision collisionType = CollisionTypeWithWire(closestPointOnRadius, tipRadius, out adjustment);
            if (collisionType == eDartboardCollision.WirePoint || collisionType == eDartboardCollision.WireEdge) {
                return collisionType;//wire edge or closest to corner
            }
        }

        return eDartboardCollision.Bristle;
    }

    /// <summary>
    /// distanceVec runs from the wire to the tip centre. Within half the point thickness, the tip
    /// is on the wire's ridge. Otherwise, a gap smaller than the tip radius plus half the wire
    /// thickness is an edge hit, pushed out along distanceVec by the overlap. Example: distance
    /// 0.3, radius 0.2 and wire 0.4 give an overlap of 0.1, when wirePointThickness is below 0.6.
    /// </summary>
    eDartboardCollision CollisionTypeWithWire(Vector2 distanceVec, float tipRadius, out Vector2 adjustment)
    {
        adjustment = Vector2.zero;

        float distance = distanceVec.magnitude;
        if (distance < (wirePointThickness * 0.5f)) {
            return eDartboardCollision.WirePoint;
        }

        //http://stackoverflow.com/questions/24908770/circle-line-intersection-depth
        float collision = distance - (tipRadius + wireThickness * 0.5f);
        if (collision < 0) {
            adjustment = distanceVec.normalized * -collision;
            return eDartboardCollision.WireEdge;
        }

        return eDartboardCollision.Bristle;
    }
    #endregion 
}
