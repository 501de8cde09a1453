/*
 * Assembles a dart from barrel, shaft and flight prefabs chosen by a config and loaded from
 * Resources, instantiating each one under a given parent. Each piece's CapsuleCollider gives its
 * extent along local z. The barrel is placed so its capsule centre sits at the parent's origin.
 * The shaft and then the flight are stacked so that each one's +z end meets the previous piece's
 * -z end.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine;
using UnityEngine.Assertions;


public class DartBuilder : MonoBehaviour {

    public Bullsi.DartConfig dartConfig;
    public GameObject dartParent;

    struct DartPieceExtremities {
        public GameObject piece;
        public CapsuleCollider capsule;
        public float top;
        public float bottom;
    }

    public static void BuildDart(Bullsi.DartConfig config, GameObject parent, bool clearExistingChildren = true) {
        if (parent == null) {
            Debug.Log("DartBuilder: Tried to build a dart with no parent object - giving up.");
            return;
        }

        if (clearExistingChildren == true) {
            // Children are gathered into a list first, because destroying them while enumerating
            // parent.transform would change the collection being walked.
            List<GameObject> children = new List<GameObject>();
            foreach (Transform child in parent.transform) {
                children.Add(child.gameObject);
            }
            foreach (GameObject child in children) {
                DestroyImmediate(child);
            }
        }

        var assetPaths = new string[] {
            DartBarrelExtension.AssetPath(config.barrel),
            DartShaftExtension.AssetPath(config.shaft),
            DartFlightExtension.AssetPath(config.flight)
        };

        List<DartPieceExtremities> pieces = new List<DartPieceExtremities>();

        foreach (string path in assetPaths) {
            var inResources = Resources.Load(path, typeof(GameObject)) as GameObject;
            if (inResources == null) {
                Debug.LogError("DartBuilder: Could not load dart component: " + path);
                continue;
            }


            GameObject piece = Instantiate(inResources);
            CapsuleCollider capsule = piece.GetComponent<CapsuleCollider>();


            // Passing false keeps the prefab's local transform values, so the collider figures
            // below stay in the same local units.
            piece.transform.SetParent(parent.transform, false);


            // Extremities are in the piece's own space: a capsule centred at z = 1 with height 4
            // gives top = -1 and bottom = 3.
            float halfHeight = capsule.height / 2;
            float center = capsule.center.z;
            pieces.Add(new DartPieceExtremities { piece = piece, capsule = capsule, top = center - halfHeight, bottom = center + halfHeight });
        }

        // A failed load leaves fewer than three pieces, and any pieces already created stay under
        // the parent without being positioned.
        if (pieces.Count != 3) {
            Debug.LogError("DartBuilder: Can't find 3 capsule colliders, offsets are wrong!");
            return;
        }

        // Barrel
        pieces[0].piece.transform.localPosition = pieces[0].capsule.center * -1;

        // Shaft
        pieces[1].piece.transform.localPosition = pieces[0].piece.transform.localPosition;
        // Puts the shaft's bottom on the barrel's top: the barrel at z = -c0 has its top at -c0 +
        // top0, and adding top0 - bottom1 to the same start places the shaft's bottom at exactly
        // that z.
        pieces[1].piece.transform.localPosition += new Vector3(0, 0, pieces[0].top - pieces[1].bottom);

        // Flight
        pieces[2].piece.transform.localPosition = pieces[1].piece.transform.localPosition;
        pieces[2].piece.transform.localPosition += new Vector3(0, 0, pieces[1].top - pieces[2].bottom);
    }
}
