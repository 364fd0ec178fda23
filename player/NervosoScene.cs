// The nervous system lesson: the rig; the system with its parts in the order
// NervosoUniqueManager's steps index them, and the cerebellum and the brain's left side that it
// finds by name; the neuron's close-up (its animation, the outlines of its parts, the spot the
// camera goes to); and the synapse, whose SinapseControl plays the release of the messengers and
// their reception in turn. Both close-ups are off until a step shows them.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static class NervosoScene
	{
		public const string Name = "Nervoso";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			SelectableObject system = LessonRig.Selectable("Sistema_Nervoso", sceneObjects, Vector3.zero, new Vector3(0.6f, 1.8f, 0.3f));
			NervosoUniqueManager lesson = LessonRig.Manager<NervosoUniqueManager>();
			lesson.objs = LessonRig.Parts(system.transform, "Cerebro", "Nervos", "Medula", "Mesencefalo", "TroncoEncefalico", "Talamo", "Hipotalamo",
				"Bulbo", "ArvoreDaVida", "AmigdalaCerebral", "Hipocampo", "LobosCerebrais", "Corpo", "Cabeca");
			LessonRig.Sectioned(system.transform, "Cerebro");
			LessonRig.Selectable("Cerebelo", system.transform, new Vector3(-0.3f, 0.7f, -0.1f), new Vector3(0.1f, 0.1f, 0.1f));
			LessonRig.Selectable("LateralEsquerda", system.transform, new Vector3(-0.5f, 0.8f, 0f), new Vector3(0.1f, 0.1f, 0.1f));

			SelectableObject neuron = LessonRig.Selectable("ZoomNeuron", sceneObjects, new Vector3(1.5f, 0f, 0f), new Vector3(0.4f, 0.4f, 0.4f));
			LessonRig.Animated(neuron.gameObject, "Zoom");
			lesson.neuronAnim = LessonRig.Blank("Neuronio", neuron.transform);
			LessonRig.Animated(lesson.neuronAnim, "Impulso");
			lesson.neu = lesson.neuronAnim.animation;
			lesson.neuronPartsHighlights = new GameObject[6];
			string[] parts = { "Nucleo", "Dendritos", "CorpoCelular", "Bainha", "Axonio", "Terminais" };
			for (int i = 0; i < parts.Length; i++) lesson.neuronPartsHighlights[i] = LessonRig.Outline("Contorno" + parts[i], lesson.neuronAnim.transform);
			lesson.neuronCamPos = LessonRig.Spot("CameraNeuronio", sceneObjects, new Vector3(1.5f, 0f, 0.7f));
			lesson.neuron = neuron.gameObject;
			neuron.gameObject.SetActive(false);

			SelectableObject synapse = LessonRig.Selectable("Sinapse", sceneObjects, new Vector3(-1.5f, 0f, 0f), new Vector3(0.3f, 0.3f, 0.3f));
			lesson.sinapse = synapse.gameObject.AddComponent<SinapseControl>();
			lesson.sinapse.states = new List<SinapseState>();
			foreach (string state in new[] { "Liberacao", "Recepcao" })
			{
				SinapseState s = new SinapseState();
				s.animCtrl = LessonRig.Animated(LessonRig.Blank(state, synapse.transform), state);
				s.objs = new GameObject[] { LessonRig.Blank(state + "Mensageiros", synapse.transform) };
				lesson.sinapse.states.Add(s);
			}
			// Each state's messengers show in its turn.
			lesson.sinapse.states[1].objs[0].SetActive(false);
			synapse.gameObject.SetActive(false);
		}
	}
}
