/*
 * Shows an animated notice of a change in combat power and times it with a fixed-update handler.
 * InitPowerUpLayer must run first: it binds the layer, hooks PowerUpMoveUpdate and caches the
 * digit images. ShowPowerUp then fills in the digits through InitForUse and slides the panel in
 * with DOTween. When that slide finishes, a callback starts the scroll. PowerUpMoveUpdate moves
 * one digit slot at a time, every m_scrollInterval seconds, until all slots are done. After 1.2
 * seconds it slides the panel out to the left and resets it to the right for the next notice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cfg;
using DG.Tweening;
using System;
using LuaInterface;

public static class PowerUpImage {
    /// <summary>
    /// The layer root that every other member reads. It stays null until InitPowerUpLayer runs, so
    /// calling ShowPowerUp before that fails.
    /// </summary>
    private static GameObject m_kPowerUpLayer = null;
    private static Updater m_kUpdater = null;
    private static PowerUpData tempPowerData;


    /// <summary>
    /// There are eight slots for the old and new values and seven for the difference. Slots are
    /// keyed from 1, and the highest-numbered slot holds the ones digit, so numbers fill from right
    /// to left.
    /// </summary>
    private static int NumCount = 8;
    private static int GapNumCount = 7;


    private static float powerDelayTime = 0.0f;
    private static RectTransform m_kTargetTrans = null;

    private static RectTransform m_ParentTrans = null;



    /// <summary>
    /// m_maxLen is the digit count of the longer of the two values. m_index is the scroll step,
    /// counted from the ones digit, and runs from 1 up to m_maxLen + 1, which ends the scroll.
    /// </summary>
    private static int m_maxLen;
    private static int m_index = 1;
    private static float m_scrollInterval = 0.1f;
    private static bool m_isScrolling = false;
    private static float m_fPowerUpPosY = -50.0f;
    private static float m_fPowerDownPosY = -30.0f;
    private static float m_tempY = 0.0f;
    private static float m_scrollSpeed = 375.0f;
    private static float m_endTimeCount = 0.0f;
    private static bool m_isEndTimeCount = false;
    private static float m_gapPower = 0.0f;
    /// <summary>
    /// Set while the exit slide runs, so that ShowPowerUp ignores new requests until the panel has
    /// been moved back to its start position.
    /// </summary>
    private static bool m_isMovingToLeft = false;


    private static Image m_imgPowerWord = null;
    private static Image m_imgAdd = null;
    private static Image m_imgUp = null;
    private static Image m_imgBg = null;

    private static Dictionary<int, Image> m_imgBeforeDic = null;
    private static Dictionary<int, GameObject> m_imgBeforeObjDic = null;

    private static Dictionary<int, Image> m_imgAfterDic = null;
    private static Dictionary<int, GameObject> m_imgAfterObjDic = null;

    private static Dictionary<int, Image> m_imgAddDic = null;
    private static Dictionary<int, GameObject> m_imgObjAddDic = null;

    private static Dictionary<int, GameObject> m_itemObjDic = null;
    private static Dictionary<int, GridLayoutGroup> m_itemCPDic = null;
    private static Dictionary<int, RectTransform> m_itemRectTransDic = null;

    /// <summary>
    /// Call this once per layer: each call adds another Updater and hooks another fixed-update
    /// handler.
    /// </summary>
    public static void InitPowerUpLayer(GameObject layer) {
        m_kPowerUpLayer = layer;
        m_kUpdater = m_kPowerUpLayer.AddComponent<Updater>();
        tempPowerData = new PowerUpData();
        m_kUpdater.onFixedUpdate += PowerUpMoveUpdate;
        InitData();
    }

    public static void InitData(object param = null) {
        m_imgBeforeDic = new Dictionary<int, Image>();
        m_imgBeforeObjDic = new Dictionary<int, GameObject>();

        m_imgAfterDic = new Dictionary<int, Image>();
        m_imgAfterObjDic = new Dictionary<int, GameObject>();

        m_imgAddDic = new Dictionary<int, Image>();
        m_imgObjAddDic = new Dictionary<int, GameObject>();

        m_itemObjDic = new Dictionary<int, GameObject>();
        m_itemCPDic = new Dictionary<int, GridLayoutGroup>();
        m_itemRectTransDic = new Dictionary<int, RectTransform>();

        m_kTargetTrans = m_kPowerUpLayer.GetComponent<RectTransform>();
        m_ParentTrans = m_kTargetTrans.FindChild("ParentNode").GetComponent<RectTransform>();
        m_imgPowerWord = m_kTargetTrans.FindChild("ParentNode/Horizon/zhanli/zhanli").GetComponent<Image>();
        m_imgAdd = m_kTargetTrans.FindChild("ParentNode/Horizon/add/addImage").GetComponent<Image>();
        m_imgUp = m_kTargetTrans.FindChild("ParentNode/Horizon/up/upImage").GetComponent<Image>();
        m_imgBg = m_kTargetTrans.FindChild("ParentNode/Imagebg").GetComponent<Image>();
        for (int i = 1; i <= NumCount; i++) {
            m_itemObjDic[i] = m_kTargetTrans.FindChild("ParentNode/Horizon/curPower/" + i).gameObject;
            m_itemRectTransDic[i] = m_itemObjDic[i].GetComponent<RectTransform>();

            // Each pass overwrites this value, so the rest height of the last slot (slot 8) is the
            // one used for all slots.
            m_fPowerUpPosY = m_itemRectTransDic[i].anchoredPosition.y;

            m_imgBeforeObjDic[i] = m_itemObjDic[i].transform.FindChild("1").gameObject;
            m_imgBeforeDic[i] = m_imgBeforeObjDic[i].GetComponent<Image>();

            m_imgAfterObjDic[i] = m_itemObjDic[i].transform.FindChild("2").gameObject;
            m_imgAfterDic[i] = m_imgAfterObjDic[i].GetComponent<Image>();
        }

        for (int i = 1; i <= GapNumCount; i++) {
            m_imgObjAddDic[i] = m_kTargetTrans.FindChild("ParentNode/Horizon/addPower/" + i).gameObject;
            m_imgAddDic[i] = m_imgObjAddDic[i].GetComponent<Image>();
        }
    }

    public static void InitForUse(PowerUpData param) {
        string beforeData = param.beforeValue.ToString();
        string afterData = param.afterValue.ToString();
        m_maxLen = Math.Max(afterData.Length, beforeData.Length);

        m_gapPower = param.afterValue - param.beforeValue;

        string tempStr = Math.Abs(m_gapPower).ToString();

        string bgColorPre = string.Empty;


        // A difference of zero also counts as a fall and gets the fall sprites.
        if (m_gapPower > 0) {//战力增加
            bgColorPre = "zhanlig_";
            SpriteManager.GetInstance().SetImage(m_imgPowerWord, "zhandoulig", false);
            SpriteManager.GetInstance().SetImage(m_imgAdd, "zhandoulijia", false);
            SpriteManager.GetInstance().SetImage(m_imgUp, "keqianghua", false);
            SpriteManager.GetInstance().SetImage(m_imgBg, "zhanligbg", false);
        } else {//战力减少
            bgColorPre = "zhanlir_";
            SpriteManager.GetInstance().SetImage(m_imgPowerWord, "zhandoulir", false);
            SpriteManager.GetInstance().SetImage(m_imgAdd, "zhandoulijian", false);
            SpriteManager.GetInstance().SetImage(m_imgUp, "xiajiang", false);
            SpriteManager.GetInstance().SetImage(m_imgBg, "zhanlirbg", false);
        }

        // Example: 980 to 1200 gives a difference of "220". Slots 7, 6 and 5 show 0, 2 and 2, and
        // slots 1 to 4 are hidden.
        for (int i = 1; i <= GapNumCount; i++) {
            if (i <= tempStr.Length) {
                UtilsExtends.SetActiveExt(m_imgObjAddDic[GapNumCount - i + 1], true);
                SpriteManager.GetInstance().SetImage(m_imgAddDic[GapNumCount - i + 1], bgColorPre + tempStr.Substring(tempStr.Length - i, 1), false);
            } else {
                UtilsExtends.SetActiveExt(m_imgObjAddDic[GapNumCount - i + 1], false);
            }
        }

        // The old value is left-padded with zeros to m_maxLen digits. With 980 to 1200, slots 8,
        // 7, 6 and 5 get 0, 8, 9 and 0.
        for (int i = 1; i <= NumCount; i++) {
            if (i <= m_maxLen) {
                if (i <= beforeData.Length) {
                    SpriteManager.GetInstance().SetImage(m_imgBeforeDic[NumCount - i + 1], bgColorPre + beforeData.Substring(beforeData.Length - i, 1), false);
                } else {
                    SpriteManager.GetInstance().SetImage(m_imgBeforeDic[NumCount - i + 1], bgColorPre + "0", false);
                }
            }
        }

        // Slots beyond m_maxLen are hidden, so only the digits of the longer value are shown. With
        // 1200 as the new value, slots 8 to 5 get 0, 0, 2 and 1.
        for (int i = 1; i <= NumCount; i++) {
            if (i <= m_maxLen) {
                UtilsExtends.SetActiveExt(m_itemObjDic[NumCount - i + 1], true);
                if (i <= afterData.Length) {
                    SpriteManager.GetInstance().SetImage(m_imgAfterDic[NumCount - i + 1], bgColorPre + afterData.Substring(afterData.Length - i, 1), false);
                } else {
                    SpriteManager.GetInstance().SetImage(m_imgAfterDic[NumCount - i + 1], bgColorPre + "0", false);
                }
            } else {
                UtilsExtends.SetActiveExt(m_itemObjDic[NumCount - i + 1], false);
            }

            // Every slot is set back to its rest height, so a notice that was cut short does not
            // leave digits raised.
            m_itemRectTransDic[i].anchoredPosition = new Vector2(m_itemRectTransDic[i].anchoredPosition.x, m_fPowerUpPosY);
        }
    }


    /// <summary>
    /// The scroll state is reset only in the slide-in callback, so no digit moves until the panel
    /// has arrived.
    /// </summary>
    public static void ShowPowerUp(int beforeData, int afterData) {
        if (m_isMovingToLeft) {
            return;
        }

        UtilsExtends.SetActiveExt(m_kPowerUpLayer, true);
        tempPowerData.beforeValue = beforeData;
        tempPowerData.afterValue = afterData;
        InitForUse(tempPowerData);

        MOVE_CALLBACK cb = () => {
            m_index = 1;
            m_isScrolling = true;
            powerDelayTime = 0;
            m_tempY = 0;
        };
        MoveFromRightToCenter(cb);
    }

    /// <summary>
    /// Both timers run all the time. powerDelayTime sets the pace of the scroll steps, and
    /// m_endTimeCount counts the hold once the last digit has scrolled.
    /// </summary>
    private static void PowerUpMoveUpdate(float dt) {
        powerDelayTime += dt;
        m_endTimeCount += dt;
        if (m_isScrolling) {
            Scroll(m_index, dt);
        } else {
            // The exit waits for m_isEndTimeCount, which is set only when the scroll finishes, so
            // the idle timer alone never causes an exit.
            if (m_endTimeCount > 1.2f && m_isEndTimeCount) {
                m_endTimeCount = 0f;
                MoveFromCenterToLeft();
                m_isEndTimeCount = false;
            }
        }

        // Every 0.1 seconds the scroll moves to the next higher digit and restarts m_tempY. Going
        // past m_maxLen stops the scroll and starts the 1.2 second hold.
        if (powerDelayTime > m_scrollInterval && m_isScrolling) {

            if (m_index <= m_maxLen) {
                m_index++;
                m_tempY = 0;
                if (m_index > m_maxLen) {
                    m_isScrolling = false;
                    m_endTimeCount = 0.0f;
                    m_isEndTimeCount = true;
                }
            } 
            powerDelayTime = 0;
        }
    }

    /// <summary>
    /// Raises the current slot at m_scrollSpeed units per second. The rise is capped at 100 units
    /// above the rest height, and a slot already at that height is left alone.
    /// </summary>
    static void Scroll(int index, float dt) {
        float yOffset = 100f;
        if (m_itemRectTransDic[NumCount - index + 1].anchoredPosition.y < m_fPowerUpPosY + yOffset) {
            m_tempY += (dt * m_scrollSpeed);
            if (m_tempY > yOffset) m_tempY = yOffset;
            m_itemRectTransDic[NumCount - m_index + 1].anchoredPosition = new Vector2(m_itemRectTransDic[NumCount - m_index + 1].anchoredPosition.x, m_fPowerUpPosY + m_tempY);
        }
    }


    private delegate void MOVE_CALLBACK();
    static void MoveFromRightToCenter(MOVE_CALLBACK moveCallBack) {

        // The panel slides to a local x of -200 and then scales to 1, taking 0.2 seconds for each
        // step. The callback runs only after both steps finish.
        Tween tween = m_ParentTrans.DOLocalMoveX(-200f, 0.2f);
        tween.OnComplete(() => {

            tween = m_ParentTrans.DOScale(1.0f, 0.2f);
            tween.OnComplete(() => {

                if ((moveCallBack != null)) {
                    moveCallBack();
                }
            });
        });
    }

    static void MoveFromCenterToLeft() {
        m_isMovingToLeft = true;

        Tween tween = m_ParentTrans.DOLocalMoveX(-1100, 0.2f);
        tween.OnComplete(() => {
            m_isMovingToLeft = false;
            // Moving the panel to x 640 puts it back at the right, where the next notice slides in
            // from.
            m_ParentTrans.localPosition = new Vector2(640.0f, m_ParentTrans.localPosition.y);
        });
    }

}
