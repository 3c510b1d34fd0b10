/*
 * Sizes a UI crosshair from a gun's accuracy. SetInitialCrossHairSize sets a base size.
 * UpdateCrossHairSize runs every frame and eases the RectTransform toward that base plus the
 * current accuracy loss, kept within the min/max fields. SetZoom shifts the base up or down, and
 * Enable shows or hides every crosshair image. Awake must run before UpdateCrossHairSize, since it
 * caches the RectTransform that method resizes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AldeRa.BottleShoot.UI
{
    public class CrossHair : MonoBehaviour
    {
        private RectTransform m_RectTransform;

        public float minCrossHairSize;
        public float maxCrossHairSize;

        private float m_OriginalCrossHairSize;
        private float m_CrossHairSize;
        private float m_CurrentCrossHairSize;

        [SerializeField]
        private float m_ZoomCrossHair;

        private float m_CurrentCrossHairScale;

        [SerializeField]
        private float m_LerpSpeed;
        [SerializeField]
        private Image[] m_CrossHairImages;

        public void Awake()
        {
            m_RectTransform = GetComponent<RectTransform>();
            // Awake shows the images straight away, so every element of m_CrossHairImages must be
            // assigned or this loop throws.
            Enable(true);
        }

        public void SetInitialCrossHairSize(float accuracy)
        {
            // Higher accuracy gives a smaller crosshair: accuracy 70 gives a base of 80, accuracy
            // 100 gives 50.
            m_OriginalCrossHairSize = 150 - accuracy;
            m_CurrentCrossHairSize = m_CrossHairSize = m_OriginalCrossHairSize;
        }

        private void SetSize(RectTransform trans, Vector2 newSize)
        {
            Vector2 oldSize = trans.rect.size;
            Vector2 deltaSize = newSize - oldSize;
            // Splits the size change between the two edges by pivot so the pivot point stays put.
            // With pivot 0.5 and a 20-unit growth, offsetMin moves by -10 and offsetMax by +10.
            trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
            trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
        }

        private void SetWidth(RectTransform rectTrans, float newSize)
        {
            SetSize(rectTrans, new Vector2(newSize, rectTrans.rect.size.y));
        }

        private void SetHeight(RectTransform rectTrans, float newSize)
        {
            SetSize(rectTrans, new Vector2(rectTrans.rect.size.x, newSize));
        }

        public void UpdateCrossHairSize(float accuracyLoss)
        {
            // Only the object's own active flag is checked; while it is off, the size is left as
            // it was.
            if (gameObject.activeSelf)
            {
                // With a base of 80 and an accuracy loss of 15, the target is 95, then clamped to
                // the min/max range.
                m_CrossHairSize = Mathf.Clamp(m_CurrentCrossHairSize + accuracyLoss, minCrossHairSize, maxCrossHairSize);
                Vector2 newSize = new Vector2(m_CrossHairSize, m_CrossHairSize);
                // A lerp factor of deltaTime times speed eases the size a fraction of the
                // remaining gap each frame, so it approaches the target without landing on it at a
                // fixed time.
                m_RectTransform.sizeDelta = Vector2.Lerp(m_RectTransform.sizeDelta, newSize, Time.deltaTime * m_LerpSpeed);
            }
        }

        public void SetZoom(bool isZoom)
        {
            // Adds or removes the same amount, so zoom-in and zoom-out calls must alternate; two
            // calls with true in a row shift the base twice.
            if (isZoom)
            {
                m_CurrentCrossHairSize += m_ZoomCrossHair;
            }
            else
            {
                m_CurrentCrossHairSize -= m_ZoomCrossHair;
            }
        }

        public void Enable(bool isEnable)
        {
            for (int i = 0; i < m_CrossHairImages.Length; i++)
            {
                m_CrossHairImages[i].enabled = isEnable;
            }
        }
    }
}
