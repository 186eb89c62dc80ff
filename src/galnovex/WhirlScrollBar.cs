/*
 * Every frame, each active child of the scroll content is scaled and raised by how close it is
 * horizontally to a centre marker, so the entry nearest the centre is largest and highest.
 */
namespace galnovex
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class WhirlScrollBar : MonoBehaviour
    {
        public RectTransform content;  // 기존 ScrollRect 의 content (children 은 level select button)
        public float maxScale = 1.2f;
        public float normalScale = 1.0f;
        public RectTransform center;  // center position
        public RectTransform side;  // side position
        public float maxOffset;

        float defaultPosition;
        float maxDistance;

        void Start()
        {
            maxDistance = Mathf.Abs(center.position.x - side.position.x);

            List<Transform> children = Utils.GetChildrenInObject(content.gameObject, true);
            RectTransform child = children[0] as RectTransform;
            // The first active child's y is taken as the shared baseline that every child is
            // raised from.
            defaultPosition = child.anchoredPosition.y;
        }

        void Update()
        {
            float scaleRange = maxScale - normalScale;

            // 현재 Scrollbar 의 좌표(x axis) 를 기준으로 정렬한다.
            List<Transform> children = Utils.GetChildrenInObject(content.gameObject, true);  // active child only
            // Ordering farthest-first means the loop below makes the nearest child the last
            // sibling, so it is drawn on top.
            children.Sort((Transform child1, Transform child2) =>
            {
                float dist1 = Mathf.Abs(child1.position.x - center.position.x);
                float dist2 = Mathf.Abs(child2.position.x - center.position.x);

                return dist2.CompareTo(dist1);  // 내림차순
            });

            // 좌우의 child 는 축소한 뒤 가운데에 위치한 녀석은 원래 Scale 로 복구한다.
            for (int i = 0; i < children.Count; ++i)
            {
                RectTransform child = children[i] as RectTransform;

                float distance = Mathf.Min(Mathf.Abs(child.position.x - center.position.x), maxDistance);
                // Distance is capped, so children at or past the side marker get percent 0, which
                // means normal scale and baseline height; at half of maxDistance, percent 0.5
                // gives scale 1.1 with the default scales and half of maxOffset as rise.
                float percent = 1 - (distance / maxDistance);
                float scaleValue = normalScale + (percent * scaleRange);
                child.localScale = new Vector3(scaleValue, scaleValue, 1);

                // change position
                child.anchoredPosition = new Vector2(child.anchoredPosition.x, defaultPosition + maxOffset * percent);

                // ScrollRect 는 가장 하단 sibling 을 클릭하지 못하는 경우가 있다.
                // 모든 child 가 적어도 한 번씩은 last sibling 이 되도록 처리한다.
                child.SetAsLastSibling();
            }
        }
    }
}
