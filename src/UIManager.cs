/*
 * Drives the scan overlay and the panel for choosing between cartoon and realistic animals. The
 * choice is stored in PlayerPrefs under "AnimalModel", where ShowTargetManager reads it when
 * drawing the next animal. Start scales the main panels to the screen width and sets the toggles
 * from the saved value. Turning on the other style's toggle saves that style at once and shows a
 * confirmation. ConfirmClick then closes the panel and rescans through ScanManager, while
 * CancelSelect writes the previous style back. Turning on the style that is already active just
 * closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

#region 动物类型
public enum AnimalModel
{
    Cartoon,                // 卡通造型
    Realistic,              // 写实造型
}
#endregion

public class UIManager : MonoBehaviour
{
    // 扫描框与倒计时界面
    public GameObject scanBox, countDown;

    // 选择动物界面
    public GameObject animalModel;
    public GameObject cartoonAnimal;
    public GameObject realisticAnimal;   // 动物形象选择界面组件     

    // 选择动物确定界面
    public GameObject selectConfirm;
    public Image selectNoti;         // 选择动物确定提示
    public Sprite cartoonNotiSprite;
    public Sprite realisticNotiSprite;

    // Ar体验结束界面
    public GameObject endBg;

    public Text time;
    public bool showTime;

    /// <summary>
    /// Mirrors the saved style; InitSelectModel and the toggle handlers set it.
    /// </summary>
    AnimalModel model;

    private void Start()
    {
        showTime = true;

        //下面是为了界面居中的时候不变形
        float num = Screen.width / 750f;
        Vector3 tempVector = new Vector3(num, num, num);
        scanBox.transform.localScale = tempVector;
        countDown.transform.localScale = tempVector;
        animalModel.transform.localScale = tempVector;

        InitSelectModel();
    }

    /// <summary>
    /// 初始化本地动物的模式
    /// </summary>
    private void InitSelectModel()
    {
        string animalName = PlayerPrefs.GetString("AnimalModel", "cartoon");          // 获取动物形象
        // A saved string that matches neither case leaves model and the toggles unchanged.
        switch (animalName)
        {
            case "cartoon":
                model = AnimalModel.Cartoon;
                cartoonAnimal.GetComponent<Toggle>().isOn = true;
                realisticAnimal.GetComponent<Toggle>().isOn = false;
                break;
            case "realistic":
                model = AnimalModel.Realistic;
                cartoonAnimal.GetComponent<Toggle>().isOn = false;
                realisticAnimal.GetComponent<Toggle>().isOn = true;
                break;
            default:
                break;
        }
    }

    #region 选择动物切换模式
    /// <summary>
    /// Toggle改变,卡通动物
    /// </summary>
    /// <param name="isOn"></param>
    public void CartoonAnimalSelect(bool isOn)
    {
        // Only the switch to on does anything; the off event is ignored.
        if (isOn)
        {
            if (model != AnimalModel.Cartoon)
            {
                model = AnimalModel.Cartoon;
                // The new style is saved before confirmation, so CancelSelect has to write the
                // other value back.
                PlayerPrefs.SetString("AnimalModel", "cartoon");
                SelectConfirm(model);
            }
            else
            {
                CancelSelect();
            }
        }
    }

    /// <summary>
    /// Toggle改变,写实动物
    /// </summary>
    /// <param name="isOn"></param>
    public void RealisticAnimalSelect(bool isOn)
    {
        if (isOn)
        {
            if (model != AnimalModel.Realistic)
            {
                model = AnimalModel.Realistic;
                PlayerPrefs.SetString("AnimalModel", "realistic");
                SelectConfirm(model);
            }
            else
            {
                CancelSelect();
            }
        }
    }

    /// <summary>
    /// 显示切换模式的确定提示
    /// </summary>
    /// <param name="selectModel">选择的模式</param>
    private void SelectConfirm(AnimalModel selectModel)
    {
        selectConfirm.SetActive(true);

        // Hiding both toggles blocks another selection while the prompt is open;
        // HideAnimalModelBox shows them again.
        cartoonAnimal.SetActive(false);
        realisticAnimal.SetActive(false);

        switch (selectModel)
        {
            case AnimalModel.Cartoon:
                selectNoti.sprite = cartoonNotiSprite;
                break;
            case AnimalModel.Realistic:
                selectNoti.sprite = realisticNotiSprite;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 确定切换，重新扫描
    /// </summary>
    public void ConfirmClick()
    {
        selectConfirm.SetActive(false);
        HideAnimalModelBox();
        ScanManager.singleon.RecoverTrack();
        ScanManager.singleon.RescanClick();
    }

    // 关闭选择界面
    public void HideAnimalModelBox()
    {
        cartoonAnimal.SetActive(true);
        realisticAnimal.SetActive(true);
        animalModel.SetActive(false);
    }

    // 取消选择,还原选择
    public void CancelSelect()
    {
        // Cancelling the confirm prompt puts back the style saved before it, of the two the other
        // one; the prompt closes first, so the toggles' callbacks take the plain path below.
        if (selectConfirm.activeInHierarchy)
        {
            selectConfirm.SetActive(false);
            PlayerPrefs.SetString("AnimalModel", model == AnimalModel.Cartoon ? "realistic" : "cartoon");
            InitSelectModel();
        }
        // Runs on both paths, so the panel closes and tracking resumes whatever the prompt's
        // state.
        selectConfirm.SetActive(false);
        HideAnimalModelBox();
        ScanManager.singleon.RecoverTrack();
    }
    #endregion
}
