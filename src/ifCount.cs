/*
 * Colors a TextMeshPro label, and can enable or disable a button, depending on whether the
 * threshold in value is met. The money and magazinePlace types compare it with the player's money;
 * itemCount compares it with the stored count of optionalItem. The check runs every frame, and
 * OnEnable also runs it for money and magazinePlace so the first frame shown is already right.
 * Other scripts can set value, as the auto-buy panel does with the total price. Each instance
 * chooses which color means met and which means unmet.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public enum selectedColor { defaultColor, enableColor, disableColor }

public class ifCount : MonoBehaviour
{
    public enum type {money, itemCount, magazinePlace}
    public type selectedType;

    public float value;
    [Space(5)]
    public Item optionalItem;
    Color defaultColor;
    [Space(10)]
    public selectedColor selectedEnableColor = selectedColor.defaultColor;
    public selectedColor selectedDisableColor = selectedColor.disableColor;
    [Header("Colors")]
    public Color enableColor = new Color(0.1960784f, 0.1960784f, 0.1960784f, 1f);
    public Color disableColor = new Color(188, 0, 0);

    public Button button;

    TextMeshProUGUI text;

    void Awake() {
       text = GetComponent<TextMeshProUGUI>();
       // Captured before any check recolors the text, so defaultColor keeps the color set in the
       // editor.
       defaultColor = text.color;
    }

    void Start()
    {
        
    }
    void OnEnable()
    {
        if(selectedType == type.money){
            checkMoneyCount();
        }
        if(selectedType == type.magazinePlace){
            checkMagazinePlace();
        }
    }
    void Update()
    {
        if(selectedType == type.money){
            checkMoneyCount();
        }
        if(selectedType == type.itemCount){
            checkItemCount();
        }
        if(selectedType == type.magazinePlace){
            checkMagazinePlace();
        }
    }
    public void checkMagazinePlace(){
        if(Manager.get().money >= value){ 
            setCorectColor();
        }else{
            setUnCorectColor();
        }
    }
    public void checkMoneyCount(){
        if(Manager.get().money >= value){ 
            setCorectColor();
        }else{
            setUnCorectColor();
        }
    }
    public void checkItemCount(){
        // With no item set there is nothing to compare, so the color and the button keep their
        // current state.
        if(optionalItem != null){ 
        if(Magazine.getItemCount(optionalItem) >= value){
            setCorectColor();
        }else{
            setUnCorectColor();
        }
        }
    }

    void setCorectColor(){
        if(selectedEnableColor == selectedColor.disableColor) text.color = disableColor;
        if(selectedEnableColor == selectedColor.enableColor) text.color = enableColor;
        if(selectedEnableColor == selectedColor.defaultColor) text.color = defaultColor;

        // The button is optional. When it is set, it is interactable exactly when the threshold is
        // met.
        if(button != null){
            button.interactable = true;
        }
    }
    void setUnCorectColor(){
        if(selectedDisableColor == selectedColor.disableColor) text.color = disableColor;
        if(selectedDisableColor == selectedColor.enableColor) text.color = enableColor;
        if(selectedDisableColor == selectedColor.defaultColor)text.color = defaultColor;

        if(button != null){
            button.interactable = false;            
        }
    }
}
