using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Serializable so Unity stores each row inside the component that owns it and shows its fields in
/// the Inspector; any reference left unassigned stays null.
/// </summary>
[Serializable]
public class RowData
{
    // A given row in the menu - each of these is attached
    // to a unique set of parameters that is cloned or modified
    // at various interaction levels - represents objects that can be purchased from store, etc
    public GameObject Row;               // Button prefab
    public Image RowImage;              // Background Image
    public Button RowButton;
    public CivObj Obj;

    /// // // // // // // // // // // // // // // // //
    /// Background - Static - Type Visuals
    /// // // // // // // // // // // // // // // // //
    public Text Description;            // Description
    public Text DescriptionModifier;    // Description text Modifier
    public Text Name;                   // Type Name
    public Text NameModifier;   	    // Name Text Modifier


    /// // // // // // // // // // // // // // // // //
    /// Level - Static - Type Visual
    /// // // // // // // // // // // // // // // // //
    public GameObject LevelPanel;   // type level visual
    public Text Level;
    public Image Image;


    /// // // // // // // // // // // // // // // // //
    /// Purchasing
    /// // // // // // // // // // // // // // // // //
    public Button PurchaseButton;
    public Text PurchaseValueText;
    /// <summary>
    /// Plain int with no bounds checked here; it stays 0 until something sets it.
    /// </summary>
    public int PurchaseQuantity;
    public GameObject Requirements;  // Object Parent
    /// <summary>
    /// Requirement texts and images are separate arrays, and nothing here ties their lengths
    /// together.
    /// </summary>
    public Text[] ReqAmounts;
    public Image[] ReqImages;


    /// // // // // // // // // // // // // // // // //
    /// Statistics
    /// // // // // // // // // // // // // // // // //
    public Text AgeTitle; public Text AgeValue; // Title and Value
    public Text WeightTitle; public Text WeightValue;
    public Text HeightTitle; public Text HeightValue;
    public Text OverallTitle; public Text OverallValue;
    public Text LevelTitle; public Text LevelValue;
    public Image[] Stars;

    // Value to display when about to purchase
    public Image PurchaseValueIcon;
}
