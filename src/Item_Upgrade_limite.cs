/*
 * Represents one limit-break slot whose state is shown by three animators. Set_Data records
 * whether the slot is open and its index and registers the click handler; Set_Limite applies that
 * state to the animators. Open_Material plays the opening, and Finish_Effect marks the slot open
 * once the animation's controller reports it done.
 */
using UnityEngine;
using System;

public class Item_Upgrade_limite : BaseItemFrame
{
    [SerializeField]
    private Animator Limite_Animator;
    [SerializeField]
    private Animator Limite_Bottom_Animator;
    [SerializeField]
    private Animator Limite_Bottom_Line_Animator;


    private bool Limite_Open;
    private bool Check_Effect;
    private int limite_index;

    public Action<int> Click_CallBack;

    private static_synthesis_item limite_material;

    public override void Set_Data(object[] item_data)
    {
        Limite_Open = (bool)item_data[0];
        limite_index = (int)item_data[1];

        // An already-open slot counts as finished, so Check_finish is true at once.
        Check_Effect = Limite_Open;

        Set_Event_CallBack(Default_ClickEvent, null);
    }

    public override void Default_ClickEvent(BaseItemFrame item_obj)
    {
        // Clicks on an open slot are ignored; otherwise Click_CallBack, which must be assigned,
        // receives the slot index.
        if (Limite_Open)
        {
            return;
        }

        Click_CallBack(limite_index);
    }

    public void Set_Limite()
    {
        Limite_Animator.SetBool("is_open", Limite_Open);
        Limite_Animator.SetBool("is_effect", Limite_Open);
        Limite_Bottom_Animator.SetBool("is_open", Limite_Open);
        Limite_Bottom_Line_Animator.SetBool("is_open", Limite_Open);
    }

    public void Open_Material()
    {
        // The finish handler is registered before the bools flip; Limite_Open stays false until it
        // fires, so clicks still reach Click_CallBack during the animation.
        Limite_Animator.transform.GetComponent<EffectController>().Set_Finish(Finish_Effect);
        Limite_Animator.SetBool("is_open", true);
        Limite_Bottom_Animator.SetBool("is_open", true);
        Limite_Bottom_Line_Animator.SetBool("is_open", true);
    }

    private void Finish_Effect()
    {
        Limite_Open = true;
        Check_Effect = true;
    }

    public bool Check_finish()
    {
        return Check_Effect;
    }
}
