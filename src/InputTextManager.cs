/*
 * Handles the jockey and horse name fields on a setup screen. Selecting a field loads its saved
 * name. Ending an edit stores the typed name in SaveData and moves focus. A controller button
 * jumps from either field to the object named "pnext". checkInput chains the focus moves, so
 * finishing one field sends focus to the other and finishing the second sends it to "pnext".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputTextManager : MonoBehaviour
{
    [SerializeField]
    public InputField inputFieldPlayer;   
    [SerializeField]
    public InputField inputFieldHorse;
    
    /// <summary>
    /// Counts finished edits across both fields: 1 means one field is done and focus went to the
    /// other; it goes back to 0 once focus reaches "pnext".
    /// </summary>
    int checkInput = 0;
    GameObject selectedObject;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Action2 on the active InControl device moves focus from either name field straight to
        // "pnext"; with nothing selected it does nothing.
        if (InControl.InputManager.ActiveDevice.Action2.WasPressed && inputFieldHorse.gameObject.activeInHierarchy && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.name == "InputFieldHorse")
        {
            EventSystem.current.SetSelectedGameObject(GameObject.Find("pnext"));
        }
        else if (InControl.InputManager.ActiveDevice.Action2.WasPressed && inputFieldPlayer.gameObject.activeInHierarchy && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.name == "InputFieldJockey")
        {
            EventSystem.current.SetSelectedGameObject(GameObject.Find("pnext"));
        }
    }

    public void OnInputFieldSelect(string name)
    {
        // Drops the last two characters of the passed name, so the name must be at least two
        // characters long. For example "Jockey_1" becomes "Jockey"; any other result is treated as
        // the horse field.
        string fieldName = name.Substring(0, name.Length - 2);

        if (fieldName == "Jockey")
        {
            inputFieldPlayer.text = SaveData.saveData.GetString("jockeyname",fieldName);
        }
        else
        {
            inputFieldHorse.text = SaveData.saveData.GetString("horsename", fieldName);
        }
    }
    public void OnInputEnd(string name)
    {
        string fieldName = name.Substring(0, name.Length - 2);
        if (fieldName == "Jockey")
        {
            VirtualKeyboard(inputFieldPlayer, SaveData.saveData.GetString("jockeyname","Jockey"));
        }
        else
        {
            VirtualKeyboard(inputFieldHorse, SaveData.saveData.GetString("horsename","MyHorse"));
        }
    }
    public void VirtualKeyboard(InputField gt, string DefaultInput)
    {
        // Which name is saved and where focus goes depends only on the currently selected object's
        // name, so one of the two fields must be selected when this runs; if neither is, nothing
        // is saved or moved.
        if (EventSystem.current.currentSelectedGameObject.name == "InputFieldHorse")
        {
            SaveData.saveData.SetString("horsename", inputFieldHorse.text);
            // Trace: finishing the horse field first makes checkInput 1 and sends focus to the
            // jockey field; finishing that one makes it 2, sends focus to "pnext" and resets it to
            // 0.
            checkInput++;
            if (checkInput == 1)
            {
                selectedObject = GameObject.Find("InputFieldJockey");
                EventSystem.current.SetSelectedGameObject(selectedObject);
            }
            else
            {
                selectedObject = GameObject.Find("pnext");
                EventSystem.current.SetSelectedGameObject(selectedObject);
                checkInput = 0;
            }
            return;
        }

        if (EventSystem.current.currentSelectedGameObject.name == "InputFieldJockey")
        {
            SaveData.saveData.SetString("jockeyname", inputFieldPlayer.text);
            checkInput++;
            if (checkInput == 1)
            {
                selectedObject = GameObject.Find("InputFieldHorse");
                EventSystem.current.SetSelectedGameObject(selectedObject);
            }
            else
            {
                selectedObject = GameObject.Find("pnext");
                EventSystem.current.SetSelectedGameObject(selectedObject);
                checkInput = 0;
            }
            return;
        }
    }
}
