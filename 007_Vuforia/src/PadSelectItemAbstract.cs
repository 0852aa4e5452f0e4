/*
 * Base for one selectable cell in a PadSelectGroup. It holds its group and four neighbour links
 * that the group follows on direction input. Subclasses define how selection looks and how the
 * item reacts to the four key states.
 */
using UnityEngine;

public abstract class PadSelectItemAbstract : MonoBehaviour
{
    public PadSelectGroup group;

    public PadSelectItemAbstract upItem;

    public PadSelectItemAbstract downItem;

    public PadSelectItemAbstract leftItem;

    public PadSelectItemAbstract rightItem;

    protected virtual void Awake()
    {
        if (group == null)
        {
            Debug.LogError(gameObject.name + " 无组");
        }
    }

    protected virtual void Start()
    {

    }

    public abstract void Select();

    public abstract void Deselect();

    public abstract void Action1(int state);

    public abstract void Action2(int state);

    public abstract void Action3(int state);

    public abstract void Action4(int state);
}
