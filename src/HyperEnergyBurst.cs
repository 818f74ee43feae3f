/*
 * Pickup that, on trigger contact, starts the player's burst for `time`, returns itself to the
 * pool and shows a hint two units above the player; during play it also recycles itself once left
 * behind.
 */
using UnityEngine;

public class HyperEnergyBurst : MonoBehaviour
{
	public float time;
	public float destoryDistance;
	public float sqrPickDistance;

	public Transform myTransform;

	// Use this for initialization
	void Awake()
	{
		myTransform = transform;
	}

	// Update is called once per frame
	private void Update()
	{
		if (GM.Instance.gameState == GameState.Playing)
		{
			var disVector = GM.Instance.player.transform.localPosition - transform.localPosition;
			// Positive when the player is above; e.g. player y 20, pickup y 5, destoryDistance 10
			// gives 15, so it is recycled.
			if (disVector.y > destoryDistance)
			{
				GM.Instance.hyperEnergyBurstPool.Recycle(this);
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		GM.Instance.player.HyperEnergyBurstStart(time);
		GM.Instance.hyperEnergyBurstPool.Recycle(this);
		GM.Instance.hyperEnergyBustHint.SetActive(true);
		GM.Instance.hyperEnergyBustHint.transform.SetParent(GM.Instance.player.transform, false);
		GM.Instance.hyperEnergyBustHint.transform.localPosition = new Vector3(0, 2, 0);
	}
}
