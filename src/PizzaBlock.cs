/*
 * A block that is cut down one slice per hit. Each Attack plays the slice sound and particle,
 * lowers strong, hides a slice and reports a collected target. The last hit destroys the block and
 * removes it from the container's list.
 */
using UnityEngine;

public class PizzaBlock : Block
{
    public GameObject[] pizzas;
    public GameObject particle;

    [Header("Scale")]
    public Transform parent;
    public CircleCollider2D circleCollider;

    public override void Init(BlockType type, int strong, int color, bool isLock)
    {
       // strong is fixed at 8 whatever is passed in, giving one hit per slice.
       this.strong = 8;

        for (int i = 0; i < pizzas.Length; i++)
        {
            pizzas[i].SetActive(true);
        }
        particle.SetActive(false);
    }

    public override void SetScaleBlock(float value)
    {
        if (value > 0)
        {
            parent.localScale = new Vector3(value, value, 1);
            circleCollider.radius = 1.1f * value;
        }
    }
    public override void Attack(int color = -1)
    {
        SoundManager.Instance.PlaySFX_EF(SoundType.EF_Slice);
        PlayEffect();
        strong--;
        // Hiding the slice at index strong after the decrement means 8 becomes 7 and hides
        // pizzas[7], continuing down to pizzas[0] on the last hit.
        ClosePizza(strong);
        Container.Instance.CheckCollectTarget(DataManager.Instance.GetTargetBlock(type), transform.position,-1);
        
        if (strong <= 0)
        {
            Boom();
            Container.Instance.listBlocks.Remove(this);
        }
    }

    private void ClosePizza(int index)
    {
        if(index>=0 && index < pizzas.Length)
            pizzas[index].SetActive(false);
    }

    public override bool IsNearBoom(int color)
    {
        return true;
    }

    private void PlayEffect()
    {
        particle.SetActive(false);
        particle.SetActive(true);
    }
}
