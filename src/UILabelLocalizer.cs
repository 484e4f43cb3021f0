using UnityEngine;

// Put on a UILabel: hands the label and its loca code to the auto-localisation list, which sets and
// refreshes its text.
public class UILabelLocalizer : MonoBehaviour
{
    public delegate void AddLabelToAutoLocaListHandler(UILabel label, string locaCode);

    public static event AddLabelToAutoLocaListHandler OnAddLabelToAutoLocaList;

    private static readonly Logger log = new Logger(typeof(UILabelLocalizer));

    public string locaCode = string.Empty;

    public void Start()
    {
        UILabel label = GetComponent<UILabel>();
        if (label == null)
        {
            log.Warn(Logger.User.Juergen, "Cannot localize '" + name + "': no UILabel on it.");
            return;
        }

        if (OnAddLabelToAutoLocaList != null)
        {
            OnAddLabelToAutoLocaList(label, locaCode);
        }
        else
        {
            label.text = Loca.Get(locaCode);
        }
    }
}
