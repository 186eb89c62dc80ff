/*
 * Floats a balloon upward at a random speed. A click plays the animPlay state, spawns the optional
 * particle, plays destroySound and destroys the object one second later.
 */
using UnityEngine;

namespace galnovex
{
    public class Baloon : MonoBehaviour
    {
        public GameObject destroyParticle;
        public AudioClip destroySound;
        public string animPlay; 
    
        private float speed;
        private bool clicked;

        private void Start()
        {
            // The float overload of Random.Range includes both ends, so the balloon rises at 0.3
            // to 0.5 world units per second.
            speed = Random.Range(0.3f, 0.5f);
        }

        private void Update()
        {
            if(clicked)
                return;
            
            Vector3 delta = transform.position;
            delta.y += speed * Time.deltaTime;
            transform.position = delta;
        }

        private void OnInputClick()
        {
            if (clicked)
                return;
            
            GetComponent<Animator>().Play(animPlay, -1, 0);
            Destroy(gameObject, 1);
            if(destroyParticle)
                Instantiate(destroyParticle, transform.position, Quaternion.identity);
            Game.Sound.Play(destroySound);
            // Stops the rise in Update and makes later clicks do nothing during the one-second
            // delay before Destroy.
            clicked = true;
        }
    }
}
