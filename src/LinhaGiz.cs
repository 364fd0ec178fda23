/*
 * Starts every Mover in its list together, so a single Play call runs the whole group.
 */
using UnityEngine;
using System.Collections.Generic;

public class LinhaGiz : MonoBehaviour {
    public List<Mover> animacoes = new List<Mover>();

    public LinhaGiz(){
	}

    public void Play(){
        foreach (Mover move in animacoes){
            move.Play();
        }
    }
}
