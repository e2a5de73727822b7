/*
 * Shares a stage clear to Facebook, Twitter or an Everyplay video share, chosen per button by
 * shareType. Facebook and Twitter both attach "screenshot.png" from
 * Application.persistentDataPath, which this code reads but does not create. Twitter and the video
 * share name the stage from the static GimmickInstantiationPresenter.StageId, set when the stage
 * was chosen. Text is Japanese when the system language is Japanese and English otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rhythm.View.UI;

namespace Rhythm.Presenter.UI {
    public class ShareButtonPresenter : MonoBehaviour {
        
        private Button cacheButton;
        private Button button {
            get { return cacheButton ?? (cacheButton = GetComponent<Button>()); }
        }

        [SerializeField] private ShareType shareType;

        public MoveAnimation animation2;

        private void Awake()
        {
            // Without recording support, the video button removes itself in Awake. Before that it
            // retunes animation2's target, delay and start position; those values remain on that
            // component after this object is disabled.
            if (!Everyplay.IsRecordingSupported() && shareType == ShareType.Video)
            {
                animation2.to = new Vector3(0, -670f, 0);
                animation2.delayTime = 1.70f;
                animation2.firstPosition = new Vector3(0, -1440f, 0);
                
                gameObject.SetActive(false);
            }
        }

        void Start() {
            
            button.onClick.AddListener(() => {

                switch (shareType) {
                    
                    case ShareType.Facebook:
                        SWorker.SocialWorker.PostFacebook(Application.persistentDataPath + "/screenshot.png");
                        break;
                    
                    case ShareType.Twitter:
                        // The message combines the stage id, a hashtag and store links. Only the
                        // Japanese version adds a challenge line.
                        string message = string.Empty;
                        if (Application.systemLanguage == SystemLanguage.Japanese)
                        {
                            message = "ステージ " + Presenter.System.GimmickInstantiationPresenter.StageId + " クリア！\nこれ、あなたにクリアできますか？\n#RhythmRun\n\n[iOS]http://apps.example/ios\n[Android]http://apps.example/android";
                        }
                        else
                        {
                            message = "Stage " + Presenter.System.GimmickInstantiationPresenter.StageId + " Clear！\n#RhythmRun\n\n[iOS]http://apps.example/ios\n[Android]http://apps.example/android";
                        }
                        SWorker.SocialWorker.PostTwitter(message, Application.persistentDataPath + "/screenshot.png");
                        break;
                    
                    case ShareType.Video:
                        // Both languages use the same metadata keys and differ only in values, and
                        // the English "Question" is an empty string rather than missing. The
                        // metadata is set before the sharing modal opens.
                        Dictionary<string, object> metadata;
                        if (Application.systemLanguage == SystemLanguage.Japanese)
                        {
                            metadata = new Dictionary<string, object>();
                            metadata.Add("Stage", "ステージ");                            
                            metadata.Add("StageId", Presenter.System.GimmickInstantiationPresenter.StageId);         
                            metadata.Add("Clear", "クリア！");                            
                            metadata.Add("Question", "あなたにクリアできますか？");                
                            Everyplay.SetMetadata(metadata);                            
                        }
                        else
                        {
                            metadata = new Dictionary<string, object>();
                            metadata.Add("Stage", "Stage");                            
                            metadata.Add("StageId", Presenter.System.GimmickInstantiationPresenter.StageId);         
                            metadata.Add("Clear", "Clear!");                            
                            metadata.Add("Question", string.Empty);                
                            Everyplay.SetMetadata(metadata);                            
                        }
                        Everyplay.ShowSharingModal();
                        break;
                }
                
            } );
        }

        void Update() {

        }

    }

}
