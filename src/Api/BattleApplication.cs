/*
 * Constructing this class sends no request; it only redirects to the battle scene.
 */
using Api;
using EnvironmentSetting;
using Extention;
using UnityEngine;
using static Api.BattleApplication;

namespace Api
{
    public class BattleApplication
    {
        public BattleApplication()
        {
            // 遷移
            SceneManager.NextSceneRedirect("04_Battle");
        }
    }
}
