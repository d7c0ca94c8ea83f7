/*
 * Downloads the song catalogue with the stored key, parses the JSON into AmaInfoWithContent
 * entries, sorts them and answers through one callback. Key and sorting type are static state
 * shared by every call, so InitKey must set a non-empty key before LoadDataWithContentFiles, or
 * the answer is INVALID_KEY. The download runs through DownloadFileUtil, and parsing and Sort
 * happen in its completion callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Evvezo.Utils;
using UnityEngine;

namespace Evvezo.ContentTool
{
    /// <summary>
    /// Client of the content catalogue: downloads the JSON list of songs with the key, sorts it
    /// and answers the caller once.
    /// </summary>
    public static class AmaContentTool
    {
        /// <summary>
        /// Fixed catalogue address; the key goes with it as the "key" query parameter.
        /// </summary>
        public const string CATALOGUE_URL = "https://content.example/api/songs";
        /// <summary>
        /// DownloadFileUtil gets no retry count, so a single attempt that runs past 30 seconds
        /// yields a null WWW and a NETWORK_ERROR answer.
        /// </summary>
        const float TIMEOUT_SECONDS = 30f;

        static string key = string.Empty;
        static AmaContentSortingType sortingType = AmaContentSortingType.TIME;

        public static void InitKey(string contentKey)
        {
            key = contentKey;
        }

        public static void InitSortingType(AmaContentSortingType type)
        {
            sortingType = type;
        }

        /// <summary>
        /// Asks the catalogue and calls callback exactly once.
        /// </summary>
        public static void LoadDataWithContentFiles(Action<AmaContentResult> callback)
        {
            bool answered = false;
            // The answered flag drops any answer after the first; a null callback means results
            // are discarded.
            Action<AmaContentResult> answer = result =>
            {
                if (answered)
                {
                    return;
                }
                answered = true;
                if (callback != null)
                {
                    callback(result);
                }
            };
            if (string.IsNullOrEmpty(key))
            {
                answer(new AmaContentResult(AmaContentResultCode.INVALID_KEY, null, "No content key: call InitKey first"));
                return;
            }
            // Escaping keeps characters such as '&' or '=' in the key from breaking the query
            // string.
            string url = CATALOGUE_URL + "?key=" + Uri.EscapeDataString(key);
            SingletonMono<DownloadFileUtil>.Instance.OnDownloadFile(url, www =>
            {
                // A null WWW means the attempt timed out; a non-empty error means the request
                // failed.
                if (www == null || !string.IsNullOrEmpty(www.error))
                {
                    answer(new AmaContentResult(AmaContentResultCode.NETWORK_ERROR, null, "Catalogue download failed: " + (www == null ? "no answer" : www.error)));
                    return;
                }
                List<AmaInfoWithContent> songs;
                try
                {
                    // IncludeFields is needed because AmaInfoWithContent uses public fields, not
                    // properties; without it every entry would come back with null fields.
                    songs = JsonSerializer.Deserialize<List<AmaInfoWithContent>>(www.text, new JsonSerializerOptions { IncludeFields = true });
                }
                catch (Exception e)
                {
                    answer(new AmaContentResult(AmaContentResultCode.DATA_ERROR, null, "Catalogue is not a list of songs: " + e.Message));
                    return;
                }
                // A JSON literal null deserializes to a null list without throwing.
                if (songs == null)
                {
                    answer(new AmaContentResult(AmaContentResultCode.DATA_ERROR, null, "Catalogue is empty"));
                    return;
                }
                Sort(songs);
                answer(new AmaContentResult(AmaContentResultCode.SUCCESS, songs, string.Empty));
            }, progress => { }, TIMEOUT_SECONDS);
        }

        /// <summary>
        /// TIME: newest lastUpdated first; a date that does not parse goes last. The sort is
        /// stable, so equal dates keep the catalogue's order.
        /// </summary>
        static void Sort(List<AmaInfoWithContent> songs)
        {
            switch (sortingType)
            {
                case AmaContentSortingType.TIME:
                    // Sorting into a copy and refilling keeps the same list object, which the
                    // SUCCESS result then carries.
                    var sorted = songs.OrderByDescending(s => ParseTime(s.lastUpdated)).ToList();
                    songs.Clear();
                    songs.AddRange(sorted);
                    break;
            }
        }

        static DateTimeOffset ParseTime(string value)
        {
            DateTimeOffset time;
            // AssumeUniversal reads a date without an offset as UTC, so "2020-03-01 10:00" becomes
            // 10:00 +00:00 and compares evenly with zoned dates.
            if (DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out time))
            {
                return time;
            }
            return DateTimeOffset.MinValue;
        }
    }
}
