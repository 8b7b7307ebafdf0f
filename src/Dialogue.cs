/*
 * Runs the conversation UI for three kinds of stranger. OpenDialogue pauses the game, shows the
 * dialogue canvas and one sub-dialog chosen by QuestType, and sets its opening text. Button
 * handlers then swap panels within that sub-dialog, and the arena and duel level buttons close the
 * dialogue before starting the matching arena at levels 1 to 5. isDialogue is the shared flag that
 * stops a second OpenDialogue from stacking on an open one; CloseDialogue resets it and unpauses.
 */
using UnityEngine;
using TMPro;

public class Dialogue : MonoBehaviour
{
    public GameObject guiCanvas;
    public GameObject dialogueCanvas;
    public GameObject dialogRegular;
    public GameObject dialogArena;
    public GameObject dialogDuel;
    public GameObject panelMain;
    public GameObject panelInteresting;
    public GameObject panelArenaMain;
    public GameObject panelArenaType;
    public GameObject panelDuelMain;
    public GameObject panelDuelType;
    public GameObject arena;
    public GameObject duelArena;
    public bool isDialogue;
    public string[] dlgInteresting;
    public TMP_Text dialogText;
    public TMP_Text dialogArenaText;
    // Start is called before the first frame update
    void Start()
    {
        // Called first so the game starts unpaused, with every dialogue panel hidden.
        CloseDialogue();
        // Replaces whatever was assigned in the inspector with these three lines.
        dlgInteresting = new string[3];
        dlgInteresting[0] = "I'm just walking around.";
        dlgInteresting[1] = "I'm going to the shop.";
        dlgInteresting[2] = "Can't tell you.";
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void OpenDialogue(GameObject people, QuestType questType) //Открыть окно диалога
    {
        // A repeat call while a dialogue is open is ignored, along with its people and questType
        // arguments.
        if (!isDialogue)
        {
            isDialogue = true;
            GetComponent<Pause>().PauseOn();
            dialogueCanvas.active = true;
            // Each QuestType shows one sub-dialog; a value that matches none of the three still
            // pauses the game and shows an empty canvas.
            if (questType == QuestType.Regular)
            {
                dialogRegular.active = true;
                FirstDialogue();
            }
            if (questType == QuestType.Arena)
            {
                dialogArena.active = true;
                FirstArenaDialogue();
            }
            if (questType == QuestType.DuelArena)
            {
                dialogDuel.active = true;
                DuelArenaDialogue();
            }
        }
    }
    public void CloseDialogue() //Закрыть окно диалога
    {
        isDialogue = false;
        GetComponent<Pause>().PauseOff();
        dialogueCanvas.active = false;

        dialogRegular.active = false;
        dialogArena.active = false;
        dialogDuel.active = false;
    }
    /// <summary>
    /// Builds the same Stranger/Me markup that the other methods write inline; &lt;br&gt; and
    /// &lt;b&gt; are TextMeshPro rich-text tags.
    /// </summary>
    void MakeDialogue(string strangerText)
    {
        dialogText.text = "<b>Stranger:</b> " + strangerText + "<br><b>Me:</b>";
    }

    public void FirstDialogue()
    {
        dialogText.text = "<b>Stranger:</b> Hey!<br><b>Me:</b>";
        panelMain.active = true;
        panelInteresting.active = false;
    }
    public void ButtonInteresting()
    {
        panelMain.active = false;
        panelInteresting.active = true;
        // Random.Range with int bounds excludes the upper bound, so with three lines the index is
        // 0, 1 or 2.
        dialogText.text = "<b>Stranger:</b> " + dlgInteresting[Random.Range(0, dlgInteresting.Length)] + "<br><b>Me:</b>";
    }

    public void FirstArenaDialogue()
    {
        dialogArenaText.text = "<b>Stranger:</b> Hey!<br><b>Me:</b>";
        panelArenaMain.active = true;
        panelArenaType.active = false;
    }
    public void TypeArenaDialogue()
    {
        dialogArenaText.text = "<b>Stranger:</b> What type?<br><b>Me:</b>";
        panelArenaMain.active = false;
        panelArenaType.active = true;
    }
    public void ButtonArenaLevel1()
    {
        // Closing first unpauses and hides the UI through CloseDialogue before the arena starts.
        CloseDialogue();
        arena.GetComponent<Arena>().StartArena(1);
    }
    public void ButtonArenaLevel2()
    {
        CloseDialogue();
        arena.GetComponent<Arena>().StartArena(2);
    }
    public void ButtonArenaLevel3()
    {
        CloseDialogue();
        arena.GetComponent<Arena>().StartArena(3);
    }
    public void ButtonArenaLevel4()
    {
        CloseDialogue();
        arena.GetComponent<Arena>().StartArena(4);
    }
    public void ButtonArenaLevel5()
    {
        CloseDialogue();
        arena.GetComponent<Arena>().StartArena(5);
    }

    /// <summary>
    /// The duel dialog writes to dialogArenaText, the same text field the arena dialog uses.
    /// </summary>
    public void DuelArenaDialogue()
    {
        dialogArenaText.text = "<b>Stranger:</b> Hey!<br><b>Me:</b>";
        panelDuelMain.active = true;
        panelDuelType.active = false;
    }
    public void TypeDuelDialogue()
    {
        dialogArenaText.text = "<b>Stranger:</b> What type?<br><b>Me:</b>";
        panelDuelMain.active = false;
        panelDuelType.active = true;
    }
    public void ButtonDuelLevel1()
    {
        CloseDialogue();
        duelArena.GetComponent<DuelArena>().StartArena(1);
    }
    public void ButtonDuelLevel2()
    {
        CloseDialogue();
        duelArena.GetComponent<DuelArena>().StartArena(2);
    }
    public void ButtonDuelLevel3()
    {
        CloseDialogue();
        duelArena.GetComponent<DuelArena>().StartArena(3);
    }
    public void ButtonDuelLevel4()
    {
        CloseDialogue();
        duelArena.GetComponent<DuelArena>().StartArena(4);
    }
    public void ButtonDuelLevel5()
    {
        CloseDialogue();
        duelArena.GetComponent<DuelArena>().StartArena(5);
    }

}
