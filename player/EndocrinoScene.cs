// The endocrine system lesson: the rig, the glands and the whole system (the overview the first
// steps select) in the order EndocrinoUniqueManager's steps index them.
using UnityEngine;

namespace Player
{
	public static class EndocrinoScene
	{
		public const string Name = "Endocrino";

		public static void Build()
		{
			Transform sceneObjects = LessonRig.Build();
			LessonRig.Manager<EndocrinoUniqueManager>().objs = LessonRig.Objects(LessonRig.Parts(sceneObjects,
				"Hipofise", "Adrenais", "Pancreas", "Gonadas", "Paratireoides", "Tireoide", "SistemaEndocrino"));
			LessonRig.Sectioned(sceneObjects, "Hipofise");
		}
	}
}
