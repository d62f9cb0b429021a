/*
 * Edits the stored name, phone and delivery address. Each time the panel is enabled, the fields
 * are refilled from UserData. ClickSave checks, in order, that the name is given, the phone is
 * given, the phone passes MyUtility.IsPhoneNo and the address is given. It stops at the first
 * failure with a one-second hint and writes all three values back only when every check passes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelAddress : MonoBehaviour
{
    public InputField inputFieldName;
    public InputField inputFieldPhone;
    public InputField inputFieldDetail;
 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {    
        inputFieldName.text = UserData.GetName();
        inputFieldPhone.text = UserData.GetPhone();
        inputFieldDetail.text = UserData.GetAddress();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void RefreshUI()
    {
        
    }

    public void ClickSave()
    {

        if (string.IsNullOrEmpty(inputFieldName.text))
        {
            UIHintMessage.Show("请输入姓名", 1f);
            return;
        }
        
        if (string.IsNullOrEmpty(inputFieldPhone.text))
        {
            UIHintMessage.Show("请输入手机号", 1f);
            return;
        }

        if (!MyUtility.IsPhoneNo(inputFieldPhone.text))
        {
            UIHintMessage.Show("请输入正确的手机号", 1f);
            return;
        }
        
        if (string.IsNullOrEmpty(inputFieldDetail.text))
        {
            UIHintMessage.Show("请输入收货人地址", 1f);
            return;
        }
        
        UserData.SetName(inputFieldName.text);
        
        UserData.SetPhone(inputFieldPhone.text);
        
        UserData.SetAddress(inputFieldDetail.text);
        
        // CloseUI only deactivates the panel, so reopening it reloads the saved values in
        // OnEnable.
        UIManager.CloseUI(this.gameObject);

    }
    
    public void ClickBack()
    {

        // Any non-empty field asks for confirmation, even when nothing was changed, because the
        // fields are not compared with the stored values. Only OK closes; cancel leaves the panel
        // open with its text.
        if (!string.IsNullOrEmpty(inputFieldName.text) || !string.IsNullOrEmpty(inputFieldPhone.text) || !string.IsNullOrEmpty(inputFieldDetail.text))
        {
            UIMessage.ShowMiddle("提示","放弃修改用户信息?",(int action)=>
            {
                if(action == UIMessage.OK)
                {
                    UIManager.CloseUI(this.gameObject);
                }
            },false,300,"确定");

        }
        else
        {
            UIManager.CloseUI(this.gameObject);
        }

    }
    
}
