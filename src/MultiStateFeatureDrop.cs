/*
 * Feature UI that shows one phase object at a time from a list, with currentState holding the
 * index of the shown phase. FillNext steps forward one phase and Reset returns to the first. Spin
 * plays a timed spin effect only while the hover effect is visible, and hides the hover effect
 * until the spin effect is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiStateFeatureDrop : BasicFeatureUI{

	public GameObject spinVFX;
	public GameObject hoverVFX;

	public Transform spinParent;
	public float VFXDuration;
	public int currentState = 0;

	public List<GameObject> phases = new List<GameObject>();

	public override void FillNext()
	{
		// At the last phase the call does nothing, so currentState never goes past phases.Count -
		// 1.
		if(currentState < phases.Count-1)
		{
			currentState++;

			phases[currentState-1].SetActive(false);
			phases[currentState].SetActive(true);
		}
	}

	public override void Spin()
	{
		if(hoverVFX.active)
			StartCoroutine(DoSpinVFX());
	}

	public override void Reset()
	{
		phases.ForEach(f =>
		{
			f.SetActive(false);
		});

		// Reset needs at least one phase, because it indexes the first phase directly after hiding
		// all of them.
		phases[0].SetActive(true);
		currentState = 0;
	}

	IEnumerator DoSpinVFX()
	{
		GameObject spinVFXInstance = Util.InstantiateOnParent(spinVFX, spinParent);
		spinVFXInstance.transform.localPosition = spinVFX.transform.position;
		
		hoverVFX.SetActive(false);
		yield return new WaitForSeconds(VFXDuration);

		Destroy(spinVFXInstance);
		hoverVFX.SetActive(true);
	}
}
