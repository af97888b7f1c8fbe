using System;
using UnityEngine;
using UnityEngine.UI;

public class Mover : MonoBehaviour {
    /// <summary>
    /// Raised with this mover as its argument when the current move's timer finishes.
    /// </summary>
    public event Action<Mover> OnFinishMove;
    
    Transform cachedTransform;
    Transform moveTransform;
    Vector3 movePosition;
    Vector3 startPosition;
    Timer timer;

    /// <summary>
    /// Looks up the component's transform on first use and reuses it afterwards.
    /// </summary>
    Transform CachedTransform {
        get {
            if (cachedTransform == null) {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    private void Update () {
        if(timer != null && timer.IsFinished==false){
            // Unscaled delta time keeps the move advancing even when Time.timeScale is zero.
            timer.Update (Time.unscaledDeltaTime);
            if(moveTransform == null) {
                // This is linear interpolation. With start (0,0,0), target (10,0,0) and CurrentT
                // 0.5, the object sits at (5,0,0).
                CachedTransform.position = startPosition + (movePosition - startPosition) * timer.CurrentT;
            } else {
                // The target's position is read every frame, so a moving target is followed while
                // the start point stays fixed.
                CachedTransform.position = startPosition + (moveTransform.position - startPosition) * timer.CurrentT;
            }
        }
    }

    public void MoveTo(Transform moveTo, float moveTime) {
        startPosition = CachedTransform.position;
        moveTransform = moveTo;
        // Each call replaces the timer, so a move already in progress stops being advanced.
        timer = new Timer(moveTime, false);
        timer.OnFinished += Timer_OnFinished;
        timer.Start();
    }

    public void MoveTo(Vector3 movePosition, float moveTime) {
        startPosition = CachedTransform.position;
        this.movePosition = movePosition;
        // Clearing moveTransform makes Update use the fixed position.
        moveTransform = null;
        timer = new Timer(moveTime, false);
        timer.OnFinished += Timer_OnFinished;
        timer.Start();
    }

    private void Timer_OnFinished (Timer obj) {
        if(OnFinishMove != null) {
            OnFinishMove(this);
        }
    }
}
