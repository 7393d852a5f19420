/*
 * Button hook handing its configured skin to GiftSystem.UnlockPromoteSkin.
 */
using UnityEngine;

public class OpenSkinUrl : MonoBehaviour {
    public SkinSetting m_skin;

    public void Open() {
        GiftSystem.UnlockPromoteSkin(m_skin);
    }
}
