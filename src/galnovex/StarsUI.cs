/*
 * Shows won stars by activating the first count images and hiding the rest. WinStar adds one and
 * logs an error once every image is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galnovex
{
    public class StarsUI : MonoBehaviour
    {
		[SerializeField] private Image[] _stars;

        private int _starCount;

        public void SetCount(int count)
        {
            // With five images and count 2, indexes 0 and 1 show and 2 to 4 hide.
            for (int index = 0; index < _stars.Length; index++)
            {
                Image image = _stars[index];
                image.gameObject.SetActive(index < count);
            }

            _starCount = count;
        }

        public void WinStar()
        {
            int newCount = _starCount + 1;
            if (newCount > _stars.Length)
            {
                Debug.LogError("All stars already won");
                return;
            }

            SetCount(newCount);
        }
    }
}
