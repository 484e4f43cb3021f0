/*
 * Base for UI rows that show one toy box item. Assigning ToyBoxItem stores it and at once calls
 * the subclass's Fill to redraw, and UpdateDisplay repeats that Fill for the stored item.
 * OnToggleFolding passes this view and its item to whatever handler is set on ToggleFolding.
 */
using UnityEngine;
using System;

public abstract class AbstractUIToyBoxItem : MonoBehaviour {

    protected static readonly Logger log = new Logger(typeof(AbstractUIToyBoxItem));
    private AbstractToyBoxItem toyBoxItem;

    public AbstractToyBoxItem ToyBoxItem
    {
        get { return toyBoxItem; }
        set
        {
            toyBoxItem = value;
            Fill(toyBoxItem);
        }
    }

    public Action<AbstractUIToyBoxItem, AbstractToyBoxItem> ToggleFolding;

    protected abstract void Fill(AbstractToyBoxItem toyBoxItem);

    protected void SetButtonActive(UILabel labelOfButton,bool active)
    {
        // Toggles the label's parent object, so each button label must sit directly under its
        // button.
        NGUITools.SetActive(labelOfButton.transform.parent.gameObject,active);
    }

    protected void SetLabelActive(UILabel labelOfButton,bool active)
    {
        NGUITools.SetActive(labelOfButton.gameObject,active);
    }

    public void OnToggleFolding()
    {
        if(ToggleFolding != null)
        {
            log.InfoJG("OnToggleFolding() this.name = "+this.gameObject.name);
            ToggleFolding(this,ToyBoxItem);
        }
    }

    public void UpdateDisplay()
    {
        Fill(ToyBoxItem);
    }
}
