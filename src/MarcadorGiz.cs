/*
 * Moves giz to a point and plays its Movers. It then clones the linha object there as a sibling of
 * this object, plays the clone and, if a follower is set, locks it for lockTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarcadorGiz : MonoBehaviour {
    public Transform giz;
    public LinhaGiz linha;
    public List<Mover> animations = new List<Mover>();
    public Follower follower;
    public float lockTime = 1;

    // Use this for initialization
    void Start () {
	    if (giz == null){
            giz = transform;
        }
	}

    /// <summary>
    /// Static, so the counter is shared by all instances.
    /// </summary>
    private static int lineCount = 0;

    public GameObject PlayAt(Transform position){
        return PlayAt(position.position);
    }

    public GameObject PlayAt(Vector3 position){
        giz.position = position;

        foreach (Mover move in animations){
            move.Play();
        }

        return CreateLine(position);
    }

    public GameObject CreateLine(Vector3 position)
    {
        GameObject line = (GameObject)Instantiate(linha.gameObject);
        // Formatted with three digits, giving Line000, Line001 and so on; past 999 the number
        // simply grows longer.
        line.name = "Line" + (lineCount++).ToString("000");
        line.transform.position = position;
        LinhaGiz lineCmp = line.GetComponent<LinhaGiz>();
        line.transform.parent = transform.parent;
        lineCmp.Play();

        if(follower)
        {
            follower.Lock(lockTime);
        }

        return line;
    }

    public void Reset(){
        foreach (Mover move in animations){
            move.Reset();
        }
    }
}
