/*
 * Runs the subtraction mini-game panel. A target weight is chosen, five bags get numbers, and each
 * bag click subtracts its number from the target, logs the step and checks whether the remaining
 * bags can still reach the target. startSubstract picks the target, enables all bags, shows the
 * prompt and fills the bags through getNumberToBags and assignNumbersToBags. Each bag's click
 * handler calls substractBags, which drops the bag, updates m_NumberToSubstract, writes a line via
 * setResult and, while weight remains, runs checkPossibleAnswerCorrect to set m_NotPossibleResult.
 * Start must run before appear, disappear or resetBagsPosition are used, and saveBagsPosition must
 * run before resetBagsPosition.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class SMenuSubstractGame : MonoBehaviour
{
    /// <summary>
    /// Picks one of four ways to split the target into five bag values; AN_TOTAL is the count, used
    /// as the exclusive upper bound in Random.Range.
    /// </summary>
    private enum AlgoNumbers
    {
        AN_1,
        AN_2,
        AN_3,
        AN_4,

        AN_TOTAL
    }

    /// <summary>
    /// Selects which of the three assigned sprites setSprite shows on m_Pocoyo.
    /// </summary>
    public enum TypeSprite
    {
        TS_POCOYO_IDLE,
        TS_POCOYO_HAPPY,
        TS_POCOYO_SADNESS
    }

    public Image        m_Pocoyo;
    public Sprite       m_PocoyoHappy;
    public Sprite       m_PocoyoSadness;
    public Sprite       m_PocoyoIdle;

    public Text         m_TxtNumberSubstract;
    public Text         m_TxtResult1;
    public Text         m_TxtResult2;
    public Text         m_TxtResult3;
    public Text         m_TxtMessageResult;

    /// <summary>
    /// getNumberToBags produces five values and the tutorial code indexes bags 0 to 4, so this list
    /// is expected to hold five buttons.
    /// </summary>
    public List<Button> m_ListBags;

    private Vector3     m_LocalInitPosition;
    /// <summary>
    /// World position of the panel when shown, captured in initPosition and used as the tween
    /// target of appear.
    /// </summary>
    private Vector3     m_InitPosition;

    private Vector3     m_LocalFinPosition;
    /// <summary>
    /// World position after initPosition shifts the panel sideways; disappear tweens the panel back
    /// here.
    /// </summary>
    private Vector3     m_FinPosition;

    /// <summary>
    /// Per-bag local positions saved by saveBagsPosition and restored by resetBagsPosition, since
    /// substractBags tweens each clicked bag down to y = -100.
    /// </summary>
    private Vector3[]   m_ArrayBagsPosInitial;

    /// <summary>
    /// Weight still to remove; set in startSubstract and reduced by each bag click, so it goes
    /// below zero when a bag larger than the remainder is clicked.
    /// </summary>
    private int         m_NumberToSubstract;
    /// <summary>
    /// Set true by checkPossibleAnswerCorrect when no remaining bags can reach the target; only
    /// setNotPossibleResult sets it back.
    /// </summary>
    private bool        m_NotPossibleResult;

    private SPlayVariables m_VariablesGame;

    private bool m_IsShow;

    void Start()
    {
        m_Pocoyo.sprite = m_PocoyoIdle;

        // Text slots are hidden and cleared first so setResult finds empty slots; initPosition
        // then records the shown position before moving the panel away.
        initBubble();
        initPosition();
        initBags();
    }

    private void initPosition()
    {
        m_InitPosition = this.transform.position;
        m_LocalInitPosition = this.transform.localPosition;

        // The panel moves to local x equal to twice its own rect width, e.g. a 400-wide panel goes
        // to x = 800, keeping its y and z.
        float newPos = this.GetComponent<RectTransform>().rect.width * 2;
        this.transform.localPosition = new Vector3(newPos, this.transform.localPosition.y, this.transform.localPosition.z);
        m_LocalFinPosition = this.transform.localPosition;

        // Read after the move so the world-space hidden position matches the shifted local
        // position.
        m_FinPosition = this.transform.position;  
    }

    /// <summary>
    /// Builds the five bag values for the current target: a fixed set in the tutorial, otherwise
    /// one of four integer splits of m_NumberToSubstract, shuffled.
    /// </summary>
    private List<int> getNumberToBags()
    {
        if (m_NumberToSubstract == 0)
            Debug.LogWarning("Number To Substract not assign");

        List<int> list = new List<int>();

        STutorial tutorial = FindObjectOfType<STutorial>();
        Debug.Log("tutorial " + (tutorial != null && tutorial.isActivePlayGame()));
        // The tutorial values 5, 4, 8, 2, 3 are not shuffled, so each bag index keeps a known
        // value for the scripted steps in substractBags.
        if (SPermanentGameVariables.GetInstance().tutorial > 0 && tutorial.isActivePlayGame())
        {
            list.Add(5);
            list.Add(4);
            list.Add(8);
            list.Add(2);
            list.Add(3);
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so this yields 0 to 3, one per
            // algorithm.
            int random = Random.Range(0, (int)AlgoNumbers.AN_TOTAL);

            int originalNumber = m_NumberToSubstract;

            int number1 = 0;
            int number2 = 0;
            int number3 = 0;
            int number4 = 0;
            int number5 = 0;

            switch ((AlgoNumbers)random)
            {
                // Bags 1 to 3 sum exactly to the target; with 20 the values are 5, 10, 5, 16, 8.
                case AlgoNumbers.AN_1:
                    {
                        number1 = originalNumber / 4;
                        number2 = originalNumber / 2;
                        number3 = originalNumber - number1 - number2;
                        number4 = originalNumber - (originalNumber / 5);
                        number5 = (originalNumber / 5) + (originalNumber / 5);
                        break;
                    }
                // Bags 1 and 2 sum to the target, as do bags 1, 4 and 5; with 20 the values are 6,
                // 14, 5, 10, 4.
                case AlgoNumbers.AN_2:
                    {
                        number1 = originalNumber / 3;
                        number2 = originalNumber - number1;
                        number3 = originalNumber / 4;
                        number4 = originalNumber / 2;
                        number5 = originalNumber - number1 - number4;
                        break;
                    }
                // Bags 1 and 3 sum to the target, as do bags 2, 4 and 5; with 20 the values are
                // 11, 5, 9, 10, 5.
                case AlgoNumbers.AN_3:
                    {
                        number1 = (originalNumber / 3) + (originalNumber / 4);
                        number2 = originalNumber / 4;
                        number3 = originalNumber - number1;
                        number4 = originalNumber / 2;
                        number5 = originalNumber - number4 - number2;
                        break;
                    }
                // Bags 2, 3 and 4 sum to the target, and number5 is random from 1 up to one less
                // than the target; with 20 the values are 8, 5, 5, 10 and a value from 1 to 19.
                case AlgoNumbers.AN_4:
                    {
                        number1 = (originalNumber / 5) + (originalNumber / 5);
                        number3 = originalNumber / 4;
                        number4 = originalNumber / 2;
                        number2 = originalNumber - number3 - number4;
                        number5 = Random.Range(1, originalNumber);
                        break;
                    }
            }

            list.Add(number1);
            list.Add(number2);
            list.Add(number3);
            list.Add(number4);
            list.Add(number5);
            // Shuffling places the bags that form a valid combination at random button positions.
            shuffleBags(list);
        }

        return list;
    }

    /// <summary>
    /// Writes the values into the interactable bags in list order and rebinds each click handler;
    /// bags that are not interactable are skipped and get no value.
    /// </summary>
    private void assignNumbersToBags()
    {
        List<int> list = getNumberToBags();

        int listCount = 0;
        for (int i = 0; i < m_ListBags.Count; ++i)
        {

            if (m_ListBags[i].interactable)
            {
                Text number = m_ListBags[i].GetComponentInChildren<Text>();
                // listCount advances only for interactable bags, so with every bag enabled by
                // startSubstract the five values fill five bags; a sixth interactable bag would
                // index past the list.
                number.text = list[listCount].ToString();

                // The for-loop variable i is shared across iterations, so the lambda captures this
                // per-iteration copy; capturing i would pass m_ListBags.Count to every handler.
                int bagIndex = i;
                // Clears the handler from earlier rounds so one click does not subtract twice.
                m_ListBags[i].onClick.RemoveAllListeners();
                // The value is parsed from the label when the bag is clicked, so it is whatever
                // the label shows at that moment.
                m_ListBags[i].onClick.AddListener(() => substractBags(int.Parse(number.text), bagIndex));

                listCount++;
            }
        }
    }

    /// <summary>
    /// Repeatedly removes a random element from a copy and appends it, so the list is reordered in
    /// place with the same values, duplicates included.
    /// </summary>
    private void shuffleBags(List<int> list)
    {
        List<int> original = new List<int>(list);

        list.Clear();

        int count = original.Count;
        for (int i = 0; i < count; ++i)
        {
            int index = UnityEngine.Random.Range(0, original.Count);
            list.Add(original[index]);
            original.RemoveAt(index);
        }
    }

    /// <summary>
    /// Click handler for bag id: plays the sack sound and animation, drops the bag, subtracts
    /// number from the target, logs the step and, in the tutorial, advances the scripted step.
    /// </summary>
    private void substractBags(int number, int id)
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_SACK);
        GameObject pocoyo = FindObjectOfType<SPlayGame>().m_PocoyoPrefab;
        SAnimationManager.GetInstance().startAnimation(AnimationState.AS_POCOYO_TAKE_SACK, pocoyo, 0.0f, false);
        Vector3 pos = m_ListBags[id].transform.position;

        object[] data = { id, pos };
        // Disabling the bag before the search below keeps it out of the combination check and out
        // of the next assignNumbersToBags pass.
        m_ListBags[id].interactable = false;

        // The drop lasts m_TimeDownBag, so setGlobalVariables must have been called before any bag
        // is clicked.
        STweenManager.GetInstance().iTweenMoveTo(m_ListBags[id].gameObject, new Vector3(pos.x, -100, pos.z), m_VariablesGame.m_TimeDownBag, 0.0f, "easeInCubic");

        // The old target feeds the logged line "prev - number = remainder", e.g. 9 - 5 = 4.
        int prevNumber = m_NumberToSubstract;

        m_NumberToSubstract -= number;

        setResult(number, prevNumber);

        // The search runs only while weight remains; at zero or below, m_NotPossibleResult is left
        // unchanged.
        if (m_NumberToSubstract > 0)
            checkPossibleAnswerCorrect();

        STutorial tutorial = FindObjectOfType<STutorial>();
        if (SPermanentGameVariables.GetInstance().tutorial > 0 && tutorial.isActivePlayGame())
        {
            if (tutorial != null)
            {
                // Depending on the tutorial step, only the bag the script expects next is left
                // enabled: bag 3 after TS_SUBSTRACT2 and bag 4 after TS_SUBSTRACT3.
                if (tutorial.getStep() == TutorialStep.TS_SUBSTRACT2)
                {
                    m_ListBags[0].enabled = false;
                    m_ListBags[2].enabled = false;
                    m_ListBags[3].enabled = true;
                    m_ListBags[4].enabled = false;
                }
                else if (tutorial.getStep() == TutorialStep.TS_SUBSTRACT3)
                {
                    m_ListBags[0].enabled = false;
                    m_ListBags[2].enabled = false;
                    m_ListBags[4].enabled = true;
                }
                // The tutorial advances after every tutorial click, whatever the current step.
                tutorial.btnNextStep();
            }
        }
    }

    /// <summary>
    /// Searches for one to four interactable bags, taken in increasing index order, whose values
    /// sum exactly to the remaining target, extending a partial sum only while it is below the
    /// target. E.g. with 7 left and bags 5, 4, 2: 5 alone is short, 5+4=9 overshoots, 5+2=7
    /// matches.
    /// </summary>
    private void checkPossibleAnswerCorrect()
    {
        bool found = false;

        int count = m_ListBags.Count;
        int total = 0;
        for (int i = 0; i < count; ++i)
        {
            if (m_ListBags[i].IsInteractable())
            {
                int one = int.Parse(m_ListBags[i].GetComponentInChildren<Text>().text);
                // total restarts at each outer bag; the inner levels recompute it from one, two,
                // three and four instead of accumulating.
                total = one;

                if (total == m_NumberToSubstract)
                {
                    found = true;
                }
                else if (total < m_NumberToSubstract)
                {
                    for (int j = i + 1; j < count; ++j)
                    {
                        if (m_ListBags[j].IsInteractable())
                        {
                            int two = int.Parse(m_ListBags[j].GetComponentInChildren<Text>().text);

                            total = one + two;
                            if (total == m_NumberToSubstract)
                            {
                                found = true;
                            }
                            else if (total < m_NumberToSubstract)
                            {
                                for (int k = j + 1; k < count; ++k)
                                {
                                    if (m_ListBags[k].IsInteractable())
                                    {
                                        int three = int.Parse(m_ListBags[k].GetComponentInChildren<Text>().text);

                                        total = one + two + three;
                                        if (total == m_NumberToSubstract)
                                        {
                                            found = true;

                                        }
                                        else if (total < m_NumberToSubstract)
                                        {
                                            for (int l = k + 1; l < count; ++l)
                                            {
                                                if (m_ListBags[l].IsInteractable())
                                                {
                                                    int four = int.Parse(m_ListBags[l].GetComponentInChildren<Text>().text);

                                                    total = one + two + three + four;
                                                    if (total == m_NumberToSubstract)
                                                    {
                                                        found = true;

                                                    }
                                                }

                                                if (found)
                                                    l = count;
                                            }
                                        }
                                    }

                                    if (found)
                                        k = count;
                                }
                            }
                        }

                        if (found)
                            j = count;
                    }
                }
            }

            // Setting a loop counter to count ends that loop, so a match found at any depth exits
            // every level of the search.
            if (found)
                i = count;
        }

        // Only sets the flag; it is never cleared here, so callers reset it through
        // setNotPossibleResult between rounds.
        if (!found)
        {
            Debug.Log("No quedan numeros");
            m_NotPossibleResult = true;
        }
    }

    private int getNumInteractableButtons()
    {
        int counter = 0;
        for (int i = 0; i < m_ListBags.Count; ++i)
        {
            if (m_ListBags[i].interactable)
                counter++;
        }

        return counter;
    }

    public void setGlobalVariables(SPlayVariables variables)
    {
        m_VariablesGame = variables;
    }

    public bool getNotPossibleResult()
    {
        return m_NotPossibleResult;
    }

    public void setNotPossibleResult(bool enable)
    {
        m_NotPossibleResult = enable;
    }

    public void interactableButtons(bool enable)
    {
        int count = m_ListBags.Count;
        for (int i = 0; i < count; ++i)
        {
            m_ListBags[i].interactable = enable;
        }
    }

    /// <summary>
    /// Tints every bag and also disables it; startSubstract re-enables them through
    /// interactableButtons before numbering.
    /// </summary>
    public void changeColorBags(Color color)
    {
        int count = m_ListBags.Count;
        for (int i = 0; i < count; ++i)
        {
            m_ListBags[i].interactable = false;
            m_ListBags[i].GetComponent<Image>().color = color;
        }
    }

    /// <summary>
    /// Starts a round: the target is 9 in the tutorial, otherwise random from the level's range
    /// with the upper bound excluded (range (5, 15) gives 5 to 14). Bags are enabled before
    /// numbering because assignNumbersToBags fills only interactable bags.
    /// </summary>
    public void startSubstract()
    {
        STutorial tutorial = FindObjectOfType<STutorial>();
        if (SPermanentGameVariables.GetInstance().tutorial > 0 && tutorial.isActivePlayGame())
        {
            m_NumberToSubstract = 9;
        }
        else
        {
            Vector2 range = FindObjectOfType<SLevelData>().getRangeSubstract();
            m_NumberToSubstract = Random.Range((int)range.x, (int)range.y);   
        }

        interactableButtons(true);
        setNumberSubstract();
        assignNumbersToBags();
    }

    public int getNumberToSubstract()
    {
        return m_NumberToSubstract;
    }

    /// <summary>
    /// Only sizes the array; saveBagsPosition must run before resetBagsPosition, otherwise bags are
    /// moved to the zero vector.
    /// </summary>
    public void initBags()
    {
        m_ArrayBagsPosInitial = new Vector3[m_ListBags.Count];
    }

    /// <summary>
    /// Empty text is the free-slot marker that setResult checks, so the three result lines are
    /// cleared as well as hidden.
    /// </summary>
    public void initBubble()
    {
        m_TxtNumberSubstract.gameObject.SetActive(false);
        m_TxtResult1.gameObject.SetActive(false);
        m_TxtResult1.text = string.Empty;
        m_TxtResult2.gameObject.SetActive(false);
        m_TxtResult2.text = string.Empty;
        m_TxtResult3.gameObject.SetActive(false);
        m_TxtResult3.text = string.Empty;
        m_TxtMessageResult.gameObject.SetActive(false);
    }

    public void saveBagsPosition()
    {
        for (int i = 0; i < m_ListBags.Count; ++i)
            m_ArrayBagsPosInitial[i] = m_ListBags[i].transform.localPosition;
    }

    public void resetBagsPosition()
    {
        for (int i = 0; i < m_ListBags.Count; ++i)
        {
            m_ListBags[i].transform.localPosition = m_ArrayBagsPosInitial[i];
        }
    }

    public GameObject getBagObject(int number)
    {
        return m_ListBags[number].gameObject;
    }

    /// <summary>
    /// Hides the prompt and the three result lines and shows the text looked up under "goodanswer"
    /// or "wronganswer".
    /// </summary>
    public void showMessageResult(bool correct)
    {
        m_TxtMessageResult.gameObject.SetActive(true);
        m_TxtNumberSubstract.gameObject.SetActive(false);
        m_TxtResult1.gameObject.SetActive(false);
        m_TxtResult2.gameObject.SetActive(false);
        m_TxtResult3.gameObject.SetActive(false);

        if (correct)
        {
            m_TxtMessageResult.text = SUtils.GetInstance().getStringFromXml("goodanswer");
        }
        else
        {
            m_TxtMessageResult.text = SUtils.GetInstance().getStringFromXml("wronganswer");
        }
    }

    public void setNumberSubstract()
    {
        m_TxtNumberSubstract.gameObject.SetActive(true);

        string erase = SUtils.GetInstance().getStringFromXml("erase");
        string kilos = SUtils.GetInstance().getStringFromXml("kilos");
        // The prompt is the "erase" string, the target and the "kilos" string, joined with single
        // spaces.
        m_TxtNumberSubstract.text = erase + " " + m_NumberToSubstract.ToString() + " " + kilos;
    }

    public void setResult(int number, int prevNumber)
    {
        if (m_TxtResult1.text == string.Empty)
        {
            m_TxtResult1.gameObject.SetActive(true);
            m_TxtResult1.text = prevNumber.ToString() + " - " + number.ToString() + " = " + m_NumberToSubstract.ToString();
        }
        else if (m_TxtResult2.text == string.Empty)
        {
            m_TxtResult2.gameObject.SetActive(true);
            m_TxtResult2.text = prevNumber.ToString() + " - " + number.ToString() + " = " + m_NumberToSubstract.ToString();
        }
        else if (m_TxtResult3.text == string.Empty)
        {
            m_TxtResult3.gameObject.SetActive(true);
            m_TxtResult3.text = prevNumber.ToString() + " - " + number.ToString() + " = " + m_NumberToSubstract.ToString();
        }
        else
        {
            m_TxtResult1.text = m_TxtResult2.text;
            m_TxtResult2.text = m_TxtResult3.text;
            m_TxtResult3.text = prevNumber.ToString() + " - " + number.ToString() + " = " + m_NumberToSubstract.ToString();
        }

    }

    public bool isSubstractShowing()
    {
        return m_IsShow;
    }

    /// <summary>
    /// m_IsShow changes at once, before the 0.5-second spring tween ends, so isSubstractShowing
    /// reports where the panel is heading.
    /// </summary>
    public void appear()
    {
        m_IsShow = true;
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BASKET_APPEAR);
        STweenManager.GetInstance().iTweenMoveTo(this.gameObject, m_InitPosition, 0.5f, 0.0f, "spring");
    }

    public void disappear()
    {
        m_IsShow = false;
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BASKET_DISAPPEAR);
        STweenManager.GetInstance().iTweenMoveTo(this.gameObject, m_FinPosition, 0.5f, 0.0f, "spring");
    }

    public void setSprite(SMenuSubstractGame.TypeSprite sprite)
    {
        switch (sprite)
        {
            case TypeSprite.TS_POCOYO_IDLE:
                m_Pocoyo.sprite = m_PocoyoIdle;
                break;
            case TypeSprite.TS_POCOYO_HAPPY:
                m_Pocoyo.sprite = m_PocoyoHappy;
                break;
            case TypeSprite.TS_POCOYO_SADNESS:
                m_Pocoyo.sprite = m_PocoyoSadness;
                break;
        }
    }

}
