/*
 * Each frame, plays every target Mover that has come within minDist of targetCentre. Once a Mover
 * passes 99 percent, it is reparented under this object, paused and moved to the removed list.
 * Reset gives removed targets back to the patriarch parent and resets them. minDist is 1 unless a
 * minMarker sets it to the distance from the centre to the marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagnetMover : MonoBehaviour {
    List<Mover> targetsRemoved = new List<Mover>();
    public List<Mover> targets = new List<Mover>();
    public Transform minMarker = null;
    public Transform targetCentre = null;
    public Transform patriarch = null;

    private float minDist = 1f;

    // Use this for initialization
    void Start() {
        if(targetCentre == null) {
            targetCentre = transform;
        }
        if(patriarch == null && targets.Count > 0) {
            // The first target's parent is remembered so that Reset can return captured targets to
            // it.
            patriarch = targets[0].transform.parent;
        }
        if(minMarker != null) {
            minDist = (targetCentre.position - minMarker.position).magnitude;
        }
    }

    // Update is called once per frame
    void Update() {
        // Matches are gathered first because targets cannot be changed while it is being
        // enumerated.
        List<Mover> toRemove = new List<Mover>();
        foreach(Mover t in targets) {
            if((t.transform.position - targetCentre.position).magnitude <= minDist) {
                t.Play(false, false);
                if(t.CurrentPercent() > 0.99f) {
                    toRemove.Add(t);
                }
            }
        }

        foreach(Mover t in toRemove) {
            targets.Remove(t);
            targetsRemoved.Add(t);
            t.transform.parent = this.transform;
            t.Pause();
        }
    }

    void OnEnable() {
        // Resets and stops only the targets not yet captured; removed ones wait for Reset.
        foreach(Mover t in targets) {
            t.Reset();
            t.Stop();
        }
    }

    void OnDisable() {
        foreach(Mover t in targets) {
            t.Reset();
            t.Stop();
        }
    }

    public void Reset() {
        foreach(Mover t in targetsRemoved) {
            targets.Add(t);
            t.transform.parent = patriarch;
            t.Reset();
        }
        // A new list replaces the old one because the old one was just enumerated and its entries
        // now live in targets.
        targetsRemoved = new List<Mover>();
    }
}
