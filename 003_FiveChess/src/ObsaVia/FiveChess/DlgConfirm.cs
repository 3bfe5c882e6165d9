/*
 * A reusable yes/no confirmation dialog. Awake finds its child widgets by name and wires both
 * buttons to handlers that invoke OnYesAction or OnNoAction. SetUi then styles the texts, images
 * and buttons from asset types, and Show and Close only toggle the object. The handlers do not
 * hide the dialog, so a callback must call Close if the dialog should disappear.
 */
using UnityEngine;
using UnityEngine.UI;
using ObsaVia.FiveChess;
using System;
using System.Linq;

namespace ObsaVia.FiveChess
{
/// <summary>
/// Description: 通用确认框组件 
/// </summary>
public class DlgConfirm : MonoBehaviour
{
    public  Action OnYesAction;
    public  Action OnNoAction;

    private Image _mImgMask;
    private Image _mImgBg;

    private Button _mBtnYes;
    private Button _mBtnNo;

    private Text _mTextConfirm;
    private Text _mTextYes;
    private Text _mTextNo;

    protected void Awake()
    {
        InitView();
        InitListener();
    }
    protected void InitView()
    {         
        // Lookups are by name among this dialog's own objects, and return null for inactive or
        // missing ones.
        _mImgMask = GetComponent<Image>("ConfirmMaskImage");
        _mImgBg = GetComponent<Image>("Bg");
        _mBtnYes = GetComponent<Button>("ConfirmYesButton");
        _mBtnNo = GetComponent<Button>("ConfirmNoButton");
        _mTextConfirm = GetComponent<Text>("ConfirmText");
        _mTextYes = GetComponent<Text>("L_ConfirmYesText");
        _mTextNo = GetComponent<Text>("L_ConfirmNoText");      
    }


    /// <summary>
    /// Uses the fields filled in Awake, so it must be called after the dialog has woken; widgets
    /// that were not found stay null and are passed on as null.
    /// </summary>
    public void SetUi(AssetsTextType titleName, AssetsImageType maskImageName,
                                                AssetsImageType bgImageName,
                                                AssetsImageType selectedBtnImageName,
                                                AssetsImageType normalBtnImageName,
                                                AssetsTextType yesBtnTextName,
                                                AssetsTextType noBtnTextName)
    {
        LoadTool.SetTextFont(_mTextConfirm, titleName);
        LoadTool.SetImage(_mImgMask, maskImageName);
        LoadTool.SetImage(_mImgBg, bgImageName);
        UiTool.SetBtn(_mBtnYes, normalBtnImageName, selectedBtnImageName, _mTextYes, yesBtnTextName);
        UiTool.SetBtn(_mBtnNo, normalBtnImageName, selectedBtnImageName, _mTextNo, noBtnTextName);
    }
    

    protected void InitListener()
    {
        // Unity's object-to-bool check skips buttons that were not found. The handlers read the
        // action fields at click time, so the actions can be set or replaced after Awake.
        if (_mBtnYes) _mBtnYes.onClick.AddListener(OnYesClick);
        if (_mBtnNo) _mBtnNo.onClick.AddListener(OnNoClick);
    }

    private void OnYesClick()
    {
        if (OnYesAction!=null)
        {
            OnYesAction();
        }
    }
     private void OnNoClick()
    {
        if (OnNoAction != null)
        {
            OnNoAction();
        }
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
    public void Show()
    {
        gameObject.SetActive(true);
    } 
    private T GetComponent<T>(string objectName)
    {
        // Searches this object and its descendants and takes the first exact name match, so when
        // two objects share a name only the one found first is ever used.
        GameObject found = GetComponentsInChildren<Transform>().Where(t => t.name == objectName).Select(t => t.gameObject).FirstOrDefault();
        if (found == null)
        {
            return default(T);
        }
        else
        {
            return found.GetComponent<T>();
        }
    }

}
}
