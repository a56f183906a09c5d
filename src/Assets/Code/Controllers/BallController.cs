/*
 * Decides the outcome of one thrown ball at most once. The first qualifying trigger the ball
 * enters fires AwardPointsMethod for the scoring area, or AwardNoPointsMethod for anything else.
 * Falling below a fixed height destroys the ball, and reports a miss if no trigger has decided it
 * yet. Backboard or hoop collisions only record contact and play a rim sound, and that contact
 * mutes the swoosh on a later score.
 */
using Assets.Code;
using UnityEngine;
using System;
using Mowbol.Unity.Core.Audio;

namespace Assets.Code.Controllers
{
    public class BallController : MonoBehaviour
    {
        #region Constants

        private const string TRANSFORM_SCORING_AREA = "ScoringArea";
        private const string TRANSFORM_RESET_TRIGGER = "ResetTrigger";
        private const string TRANSFORM_BALL_PLATFORM = "BallPlatform";
        private const string TRANSFORM_BACK_BOARD = "BackboardRigidbody";
        private const string TRANSFORM_HOOP = "basket_hoop";
        private const string TRANSFORM_FLOOR = "Floor";
        /// <summary>
        /// World-space y below which Update destroys the ball; a ball at y = -98 is removed on the
        /// next frame, one at y = -96 is not.
        /// </summary>
        private const float LOWEST_POINT_BEFORE_RESET = -97f;
        
        #endregion

        #region Properties

        public Action AwardPointsMethod { get; set; }
        public Action AwardNoPointsMethod { get; set; }
        
        #endregion

        #region Fields

        /// <summary>
        /// Set by the first trigger that decides the outcome; it blocks every later trigger and
        /// stops Update from reporting a second miss.
        /// </summary>
        private bool _hasTriggered;
        /// <summary>
        /// Set on backboard or hoop contact and read only to choose whether a score plays the
        /// swoosh.
        /// </summary>
        private bool _hasHitBackboardOrRim;
        
        #endregion

        #region Unity3D Methods
        
        public void Update()
        {
            if (transform.position.y < LOWEST_POINT_BEFORE_RESET)
            {
                // Only an undecided ball reports a miss here, so a scored ball that later falls is
                // not counted twice.
                if (AwardNoPointsMethod != null && !_hasTriggered)
                {
                    AwardNoPointsMethod();
                }

                // Destroying the ball's whole game object also ends these per-frame checks for it.
                Destroy(transform.gameObject);
            }
        }

        public void OnTriggerEnter(Collider other)
        {
            if (other == null)
            {
                return;
            }

            // Ignore any collider whose name equals this ball's own name.
            if (other.name == transform.name)
            {
                return;
            }

            // With neither callback set the trigger is ignored and _hasTriggered stays false, so a
            // later trigger can still decide the ball.
            if (AwardPointsMethod == null && AwardNoPointsMethod == null)
            {
                return;
            }

            if(_hasTriggered)
            {
                return;
            }

            // Touching the ball platform is not an outcome and leaves the ball undecided.
            if (other.name == TRANSFORM_BALL_PLATFORM)
            {
                return;
            }
            
            // Marked before branching, so every trigger name reaching this point ends in exactly
            // one callback.
            _hasTriggered = true;
            if (other.name == TRANSFORM_SCORING_AREA)
            {
                // A clean shot, with no backboard or rim contact recorded, gets the swoosh sound.
                if (!_hasHitBackboardOrRim)
                {
                    AudioManager.Play(Sound.Swoosh.ToString(), false, false, 1, other.transform.position);
                }

                AwardPointsMethod();
            }
            else if (other.name == TRANSFORM_RESET_TRIGGER)
            {
                AudioManager.Play(Sound.AirBall.ToString(), false, false, 1, other.transform.position);
                AwardNoPointsMethod();
            }
            else if (other.name == TRANSFORM_FLOOR)
            {
                // Floor and any other named trigger both count as a miss, without a sound.
                AwardNoPointsMethod();
            }
            else
            {
                AwardNoPointsMethod();
            }
        }

        public void OnCollisionEnter(Collision other)
        {
            // Backboard or hoop contact never decides the outcome; it only marks the shot as not
            // clean and plays the rim sound.
            if(other.transform.name == TRANSFORM_BACK_BOARD || other.transform.name == TRANSFORM_HOOP)
            {
                _hasHitBackboardOrRim = true;
                AudioManager.Play(Sound.RimShot.ToString(), true, false, 1, other.transform.position, 0.5f);
            }
        }
        
        #endregion
    }
}
