/*
 * Declares the toy box categories panel as an AbstractPanelDeclarations with no members of its
 * own.
 */
using UnityEngine;



public class PanelToyBoxCategoriesElements : AbstractPanelDeclarations
{

}
