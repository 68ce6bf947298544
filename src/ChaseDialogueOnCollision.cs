/*
 * On a chase collision while no dialogue is running, plays the next "DodgeFailed" line from one of
 * two dialogue containers.
 */
using UnityEngine;

public class ChaseDialogueOnCollision : ChaseCharacterCollision
{
	public CharacterDialogueContainer dominantDialogueContainer;
	public CharacterDialogueContainer otherDialogueContainer;

	public float ChanceForOtherToRun = 10;

	const string failedCategoryname = "DodgeFailed";

	// never run the dominant character twice in a row
	private bool justRanBertram = false;

	protected override void OnCollided (ChaseCollider collider)
	{
		if(!DialogueManager.instance.IsRunningDialouge)
		{
			// Range(0,100) yields 0 to 99, so a chance of 10 picks the other container 11 times in
			// 100; right after the dominant container has run, it is always the other.
			if(Random.Range(0,100) <= ChanceForOtherToRun || justRanBertram)
			{
				// run other character
				justRanBertram = false;
				otherDialogueContainer.RunSequentialDialogue(failedCategoryname);
			}
			else
			{
				// run dominant character
				justRanBertram = true;
				dominantDialogueContainer.RunSequentialDialogue(failedCategoryname);
			}
		}
	}
}
