/*
 * Handles a click on a card: if its model is marked selectable, the card is passed to
 * GameManager.instance.startselect.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class ClickCard : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private TextMeshProUGUI CardName;
    public bool SelectedYes;

    public EventSystem eventsystem;
    public CardController select;

    public void OnPointerClick(PointerEventData data)
    {
        Debug.Log("ooooooooooooajgasgjg");
        CardController clicked_card = this.GetComponent<CardController>();
        // Clicks on cards whose model.is_select is false are ignored, and SelectedYes is only
        // cleared here, never set.
        if (clicked_card.model.is_select == true)
        {
            SelectedYes = false;
            GameManager.instance.startselect(clicked_card);
        }
        
    }

    

}
