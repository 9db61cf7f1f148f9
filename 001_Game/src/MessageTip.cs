/*
 * Drives a strip of three notification buttons (mail, friend, private chat) whose visibility
 * follows flags on DataEntry.messageTipModel. Init finds the buttons under the given root, sets
 * their sprites, wires their clicks and hooks a per-frame Updater callback that pulses the
 * buttons' alpha. The Show and Hide methods write the model flag and toggle the button. SetActive
 * replays the model state onto the buttons, and each click opens a window through a Lua event.
 * Init must be called before any other member.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class MessageTip {

	 GameObject m_Root;
	RectTransform m_RootTrans;
	GameObject m_btnMailObj;
	GameObject m_btnFriendObj;
	GameObject m_btnPrivateChatObj;
    Image m_btnMailCP;
    Image m_btnFriendCP;
    Image m_btnPrivateChatCP;
    Color m_color;
    Updater m_updater;
    /// <summary>
    /// Tip children keyed 0 for mail, 1 for friend and 2 for private chat.
    /// </summary>
    Dictionary<int,GameObject> m_tipsObj;
    /// <summary>
    /// True while the pulse counter rises, false while it falls.
    /// </summary>
    bool m_flag;
    float m_speed;
    /// <summary>
    /// Pulse counter, swinging between about 0 and 10. Alpha is a tenth of it.
    /// </summary>
    float m_timeCount;
    
	public void Init(GameObject root){
		m_Root = root;
        m_flag = true;
        m_speed = 15;
        m_color = new Color(1, 1, 1, 0);
        m_tipsObj = new Dictionary<int, GameObject>();
        m_RootTrans = m_Root.GetComponent<RectTransform>();
        // Reuses an existing Updater on the root instead of adding a second one.
        if(m_Root.GetComponent<Updater>()==null){
            m_updater = m_Root.AddComponent<Updater>();
        }
        else{
            m_updater = m_Root.GetComponent<Updater>();
        }
        m_btnMailObj = m_RootTrans.FindChild("btnMail").gameObject;
        m_btnFriendObj = m_RootTrans.FindChild("btnFriend").gameObject;
        m_btnPrivateChatObj = m_RootTrans.FindChild("btnPrivateChat").gameObject;
        m_tipsObj[0] = m_btnMailObj.transform.FindChild("tip").gameObject;
        m_tipsObj[1] = m_btnFriendObj.transform.FindChild("tip").gameObject;
        m_tipsObj[2] = m_btnPrivateChatObj.transform.FindChild("tip").gameObject;
        m_btnMailCP = m_btnMailObj.transform.GetComponent<Image>();
        m_btnFriendCP = m_btnFriendObj.transform.GetComponent<Image>();
        m_btnPrivateChatCP = m_btnPrivateChatObj.transform.GetComponent<Image>();
        SpriteManager.GetInstance().SetImage(m_btnMailCP, "mail50", false);
        SpriteManager.GetInstance().SetImage(m_btnFriendCP, "friend50", false);
        SpriteManager.GetInstance().SetImage(m_btnPrivateChatCP, "privateChat50", false);
        m_btnMailObj.transform.GetComponent<Button>().onClick.AddListener(OnBtnMailCallBack);
        m_btnFriendObj.transform.GetComponent<Button>().onClick.AddListener(OnBtnFriendCallBack);
        m_btnPrivateChatObj.transform.GetComponent<Button>().onClick.AddListener(OnBtnPrivateChatCallBack); 
		m_updater.onUpdate += onUpdate;
        // Starts with every button hidden. This also clears the mail and friend flags in the
        // model, but not the private-chat flag.
        HideAllTip();
	}
    /// <summary>
    /// 提示的闪烁
    /// </summary>
    private void onUpdate(float dt)
    {
        // The counter rises at m_speed per second until past 10, then falls until below 0, and on
        // each turning frame it holds still. At 15 per second and dt 0.02 it gains 0.3 per frame,
        // so a full rise takes about 34 frames.
        if(m_flag && m_timeCount<=10f)
        {
            m_timeCount += dt * m_speed;
        }
        else if(m_flag && m_timeCount>10f)
        {
            m_flag = false;
        }
        else if(!m_flag && m_timeCount>=0f)
        {
            m_timeCount -= dt * m_speed;
        }
        else if(!m_flag && m_timeCount<0f)
        { 
            m_flag = true;
        }
        // Maps the counter to an alpha of 0 to about 1, shared by the mail and friend buttons.
        m_color.a = m_timeCount*0.1f;
        this.m_btnMailCP.color = m_color;
        this.m_btnFriendCP.color = m_color;
        // When PrivateMessageState is set and TmpPrivateStage is clear, the chat button is fully
        // opaque and its tip marker hidden. Otherwise it pulses with the others and the marker
        // shows.
        if (DataEntry.messageTipModel.PrivateMessageState && DataEntry.messageTipModel.TmpPrivateStage == false)
        {
            this.m_btnPrivateChatCP.color = new Color(1, 1, 1, 1);
            if (m_tipsObj[2].activeSelf)
            {
                m_tipsObj[2].SetActiveExt(false);
            }
        }
        else
        {
            this.m_btnPrivateChatCP.color = m_color;
            if (!m_tipsObj[2].activeSelf)
            {
                m_tipsObj[2].SetActiveExt(true);
            }
        }
    }
    /// <summary>
    /// 显示good推荐好友的提示
    /// </summary>
    public void ShowFriendTip(){
        DataEntry.messageTipModel.FriendMessageState = true;
		m_btnFriendObj.SetActiveExt( true );
    }
    /// <summary>
    /// 显示有新邮件的提示
    /// </summary>
    public void ShowMailTip(){
        DataEntry.messageTipModel.MailMessageState = true;
		m_btnMailObj.SetActiveExt (true);
	}
    /// <summary>
    /// 显示收到新私聊的提示
    /// </summary>
    public void ShowPrivateChatTip()
    {
        // Before Init has found the button, this does nothing, the model included.
        if (m_btnPrivateChatObj != null)
        {
            DataEntry.messageTipModel.PrivateMessageState = true;
		    m_btnPrivateChatObj.SetActiveExt (true);
        }
	}

    /// <summary>
    /// 隐藏『推荐好友』提示
    /// </summary>
    public void HideFriendTip(){
        DataEntry.messageTipModel.FriendMessageState = false;
		m_btnFriendObj.SetActiveExt (false);
	}
    /// <summary>
    /// 隐藏『新邮件』的提示
    /// </summary>
	public void HideMailTip(){
        DataEntry.messageTipModel.MailMessageState = false;
		m_btnMailObj.SetActiveExt (false);
	}
    /// <summary>
    /// 隐藏新私聊的提示
    /// </summary>
	public void HidePrivateChatTip(){
		// Only hides the button. PrivateMessageState is left as it is.
		m_btnPrivateChatObj.SetActiveExt (false);
	}
    /// <summary>
    /// 根据每一个独立的提示状态来显示相应的提示
    /// </summary>
	public void SetActive(bool flag){
        // Before Init m_Root is null and the call does nothing. Otherwise it shows or hides the
        // root and then reapplies each model flag, so tips raised while hidden appear when it is
        // shown.
        if (m_Root != null)
        {
            m_Root.SetActiveExt( flag );
            if( DataEntry.messageTipModel.MailMessageState == true )
            {
                ShowMailTip();
            }else{
                HideMailTip();
            }

            if( DataEntry.messageTipModel.FriendMessageState == true )
            {
                ShowFriendTip();
            }else{
                HideFriendTip();
            }

            if( DataEntry.messageTipModel.PrivateMessageState == true )
            {
                ShowPrivateChatTip();
            }else{
                HidePrivateChatTip();
            }
        }
	}
    /// <summary>
    /// 点击『邮件』按钮，显示邮件界面
    /// </summary>
    private void OnBtnMailCallBack()
    {
        // Clears the mail tip, then asks Lua to open the window with the togMail tab.
        HideMailTip();
        DataEntry.messageTipModel.MailMessageState = false;
        //打开邮箱
        Engine.GameDispatcher.DispatchToLua( Engine.CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10015, "togMail", null );
    }
    /// <summary>
    /// 点击『good推荐好友』按钮，显示好友界面
    /// </summary>
    private void OnBtnFriendCallBack()
    {
        // Clears the friend tip, then asks Lua to open the same window with the togAdd tab.
        HideFriendTip();
        DataEntry.messageTipModel.FriendMessageState = false;
        //打开好友界面
        Engine.GameDispatcher.DispatchToLua( Engine.CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10015, "togAdd", null );
    }
    /// <summary>
    /// 点击『私聊』按钮，显示私聊界面
    /// </summary>
    private void OnBtnPrivateChatCallBack()
    {
        // The chat button stays visible and PrivateMessageState is left unchanged. Only
        // TmpPrivateStage is cleared, which returns the button to pulsing, and chatParam from the
        // model is passed to the window event.
        DataEntry.messageTipModel.TmpPrivateStage = false;
        //打开私聊界面
        Engine.GameDispatcher.DispatchToLua( Engine.CSharpGameEvent.C2L_WINDOW_EVENT_SHOW_WINDOW, 10024, DataEntry.messageTipModel.chatParam,null );
    }
    /// <summary>
    /// 隐藏所有提示
    /// </summary>
    private void HideAllTip()
    {
        HideFriendTip();
        HideMailTip();
        HidePrivateChatTip();
    }
    /// <summary>
    /// 显示所有提示
    /// </summary>
    private void ShowAllTip()
    {
        ShowFriendTip();
        ShowMailTip();
        ShowPrivateChatTip();
    }

}
