/*
 * Shows a help pointer with a caption for one of five help ids. Show clamps the id, fills the
 * label from HELP_CONTENTS, orients and offsets the pointer for that id, and places the dialog at
 * the matching entry of Positions before showing it.
 */
using UnityEngine;

public class HandDlg : BasePopupUI
{
    private const string HELP_OPEN_ACHIEVEMENT = "See all the achievements\n you can be got.";
    private const string HELP_GET_ACHIEVEMENT = "Click to get the\n achievement rewards.";
    private const string HELP_UPGRADE_MOTO = "Upgrade the moto";
    private const string HELP_ATTACKING_MOTO = "Throw to the NPCMoto in a line";
    private const string HELP_BUYING_MOTO = "Buy this better moto";

    private Transform pointerContainer;
    private Transform content;

    /// <summary>
    /// The order must match the id fields below, because each id indexes both this array and
    /// Positions, which is sized from it.
    /// </summary>
    private static readonly string[] HELP_CONTENTS =
    {
        HELP_OPEN_ACHIEVEMENT,
        HELP_GET_ACHIEVEMENT,
        HELP_UPGRADE_MOTO,
        HELP_ATTACKING_MOTO,
        HELP_BUYING_MOTO
    };

    public static Vector3[] Positions = new Vector3[HELP_CONTENTS.Length];
    public static int OPEN_ACHIEVEMENT = 0;
    public static int GET_ACHIEVEMENT = 1;
    public static int UPGRADE_MOTO = 2;
    public static int ATTACKING_MOTO = 3;
    public static int BUYING_MOTO = 4;

    public void Show(int id)
    {
        // Out-of-range ids are clamped rather than rejected: -3 becomes 0 and 9 becomes 4.
        id = (id < 0 ? 0 : (id >= HELP_CONTENTS.Length ? HELP_CONTENTS.Length - 1 : id));
        Transform trans = transform;
        // Children are looked up once and cached.
        if (pointerContainer == null)
        {
            //get child
            pointerContainer = trans.Find("pointerContainer");
        }
        if (content == null)
        {
            content = trans.Find("content");
        }
        content.GetComponent<UILabel>().text = HELP_CONTENTS[id];
        // Both offsets are reset first, so an offset left by BUYING_MOTO does not carry over to
        // another id.
        pointerContainer.localPosition = Vector3.zero;
        content.localPosition = Vector3.zero;
        if (id == HandDlg.UPGRADE_MOTO)
        {
            pointerContainer.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (id == HandDlg.BUYING_MOTO)
        {
            // BUYING_MOTO also moves pointer and text down; the other ids keep them at rest.
            pointerContainer.localPosition = new Vector3(0, -100f, 0);
            pointerContainer.eulerAngles = new Vector3(0, 0, 180);
            content.localPosition = new Vector3(0, -100f, 0);
        }
        else if (id == HandDlg.GET_ACHIEVEMENT)
        {
            pointerContainer.eulerAngles = new Vector3(0, 0, 45);
        }
        else
        {
            pointerContainer.eulerAngles = new Vector3(0, 0, 0);
        }
        // ATTACKING_MOTO's entry is used as a world position; every other entry is local to the
        // parent.
        if (id == HandDlg.ATTACKING_MOTO)
        {
            trans.position = Positions[id];
        }
        else
        {
            trans.localPosition = Positions[id];
        }
        base.Show();
        enabled = true;
    }
}
