using UnityEngine;

/// <summary>
/// Attachment point -- the location to which pieces of equipment will be attached.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot = InvBaseItem.Slot.None;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab to this attachment point, destroying any previous attachment.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again keeps the existing child and returns it.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// Passing null removes the current attachment without creating a new one.
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform ct = transform;

				mChild = Instantiate(mPrefab, ct.position, ct.rotation) as GameObject;
				
				Transform t = mChild.transform;
				// After parenting, the local transform is reset so the instance sits exactly on
				// the point, aligned and unscaled relative to it.
				t.parent = ct;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
