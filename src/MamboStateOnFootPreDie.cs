using UnityEngine;

/// <summary>
/// Lethal hit. The runner plays the dying animation and can't be hurt while the game offers its
/// second chance, once a level (diedOnce): the answer sets "reborn" or "die". With the chance
/// spent, the runner dies at once.
/// </summary>
public class MamboStateOnFootPreDie : MamboStateOnFootMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        _player.isInvulnerable = true;
        _player.body.animationHelper.PlayAnimationExplosion();
        EventManager.instance.onGamePreDie.Invoke();

        if (GameManager.instance.diedOnce)
        {
            animator.SetTrigger("die");
        }
        else
        {
            GameManager.instance.diedOnce = true;
            GameManager.instance.SecondChance();
        }
    }
}
