/*
 * Serializable data holders for Facebook friend lists, user score lists and SDK callback results,
 * plus a comparer that orders score entries from highest to lowest. The list wrappers keep their
 * entries in a public field named data, and every type exposes public fields so a serializer that
 * reads public fields can fill them.
 */
using System;
using System.Collections.Generic;
using Evvezo.Data.GameSave;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SimpleJSON;
using UnityEngine.SceneManagement;

namespace Evvezo.Utils
{
    #region model json store value

    [Serializable]
    public class FBFriend
    {
        public string id;
        public string name;

        public FBFriend()
        {

        }

        public FBFriend(string _id, string _name)
        {
            this.id = _id;
            this.name = _name;
        }

    }

    [Serializable]
    public class FBFriendQuery
    {
        public List<FBFriend> data;

        public FBFriendQuery()
        {
            
        }
    }

    [Serializable]
    public class UserScoreInfo
    {
        public string name;
        public long id;
    }

    [Serializable]
    public class UserScoreElement
    {
        public UserScoreInfo user;
        public int score;
    }

    [Serializable]
    public class AllUserScore
    {
        public List<UserScoreElement> data;
    }

    public class CustomSortScore : IComparer<UserScoreElement>
    {
        /// <summary>
        /// Sorts in descending order: scores 10 and 5 return -1, so 10 comes first. Equal scores
        /// return 0, and List.Sort is not stable, so tied entries keep no defined order.
        /// </summary>
        public int Compare(UserScoreElement x, UserScoreElement y)
        {
            if (x.score > y.score)
            {
                return -1;
            }
            else if (x.score < y.score)
            {
                return 1;
            }

            return 0;
        }
    }

    [Serializable]
    public class CallbackFromFacebook
    {
        public int result_code;
        public IResult result;

        public CallbackFromFacebook()
        {

        }

        /// <summary>
        /// Pairs an integer result code with the SDK result object, so one value can be handed to a
        /// callback.
        /// </summary>
        public CallbackFromFacebook(int _result_code, IResult _result)
        {
            this.result_code = _result_code;
            this.result = _result;
        }
    }

    #endregion
}
