/*
 * Runs a booster from selection through effect to result. SelectBooster records whether a booster
 * is armed and of which type. A UseBooster overload then stores the tapped block or ball, tells
 * the GUI the booster was used and starts the matching effect animation, while isPlaying blocks a
 * second use. BoosterAttack clears both flags and applies the result to the stored target through
 * the container, so it must follow a UseBooster call that reached PlayAnimation.
 */
using UnityEngine;

public class BoosterAttackManger : MonoBehaviour
{
    public Container container;
    public GUI_Boosters gui;
    public bool isUsing = false;
    public BoosterType type;
    public BoosterEffectHammer hammer;
    public BoosterEffectGunner gunner;
    public BoosterEffectPinwheel pinWheel;
    Ball ball;
    Block block;
    public bool isPlaying;
    bool isBlock = false;

    void Start()
    {
        Load();
    }

    void Load()
    {
        // Column has no effect of its own; PlayAnimation reuses the gunner for it, passing an
        // extra argument of 90.
        hammer.Init(gui.GetPositionBooster(BoosterType.Bomb), this);
        gunner.Init(gui.GetPositionBooster(BoosterType.Row), this);
        pinWheel.Init(gui.GetPositionBooster(BoosterType.Color), this);
    }

    public void Reset()
    {
        isPlaying = false;
        isUsing = false;
        isBlock = false;
        gui.Reset();
    }

    public float GetCameraPosition()
    {
        return container.myCamera.transform.position.y;
    }

    public void SelectBooster(bool use, BoosterType type = BoosterType.Bomb)
    {
        this.isUsing = use;
        this.type = type;
    }

    public void UseBooster(Block block)
    {
        // Blocks accept every armed booster except Color; unlike the ball overload, this one
        // requires isUsing and does not check the container's wait or end state.
        if (isUsing && type != BoosterType.Color)
        {
            if (isPlaying)
                return;

            this.block = block;
            isBlock = true;
            gui.UsedBooster();
            PlayAnimation(block.transform.position);
        }
    }

    public void UseBooster(Ball ball)
    {
        if (container.isWait || container.isEndGame)
        {
            isUsing = false;
            gui.Reset();
            return;
        }
        // Bomb or Color on a special ball sets it off directly through CheckBoomSpecial, with no
        // animation, and this path runs even while another effect is playing.
        if (ball.IsSpecialBall() )
        {
            if (type == BoosterType.Bomb || type == BoosterType.Color)
            {
                container.CheckBoomSpecial(ball);
                isUsing = false;
                gui.Reset();
                return;
            }
        }

        if (isPlaying)
            return;

        isBlock = false;
        this.ball = ball;

        gui.UsedBooster();
        PlayAnimation(ball.transform.position);
    }

    void PlayAnimation(Vector3 position)
    {
        isPlaying = true;
        switch (type)
        {
            case BoosterType.Bomb:
                hammer.PlayEffect(gui.GetPositionBooster(type), position);
                break;
            case BoosterType.Row:
                gunner.PlayEffect(gui.GetPositionBooster(type), position);
                break;
            case BoosterType.Column:
                gunner.PlayEffect(gui.GetPositionBooster(type), position, 90);
                break;
            case BoosterType.Color:
                pinWheel.PlayEffect(gui.GetPositionBooster(type), position, ball.color);
                break;
            default:
                // An unhandled type clears isPlaying straight away so later uses are not blocked.
                isPlaying = false;
                break;
        }
    }

    public void BoosterAttack()
    {
        isUsing = false;
        isPlaying = false;
        // isBlock picks the target stored by the latest UseBooster; Row and Column use only its
        // position, passing true for a row and false for a column.
        Vector3 position = isBlock? block.transform.position: ball.transform.position;

        switch (type)
        {
            case BoosterType.Bomb:
                if (isBlock) {
                    container.BombAttack(block);
                    break;
                }
                container.BombAttack(ball);
                break;
            case BoosterType.Row:
                    container.LineAttack(position, true);
                break;
            case BoosterType.Column:
                    container.LineAttack(position, false);

                break;
            case BoosterType.Color:
                    if (!isBlock)
                        container.ColorAttack(ball);
                break;
            default:
                break;
        }
        isBlock = false;
    }
}
