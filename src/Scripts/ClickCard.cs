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
        CardController throw_card = this.GetComponent<CardController>();
        if (throw_card.model.is_select == true)
        {
            SelectedYes = false;
            GameManager.instance.startselect(throw_card);
        }
        
    }

    

}
