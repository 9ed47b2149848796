/*
 * Holds one line of dialogue: where and when it appears (talk type, stage, tutorial, affinity,
 * characters), its place within a paragraph, and its text in each supported language. Text lookup
 * works as in StringData: GetValue selects a column by language name and GetString by the current
 * language setting, each falling back to English. Rows are keyed by TID exactly as loaded, since
 * ParseData does nothing.
 */
using System;
using System.Runtime.CompilerServices;

namespace ObmeRix.Data
{
    [Serializable]
    public class TalkStringData : IData<int>
    {
        /// <summary>
        /// Used directly as the key; unlike the Name-based tables, nothing here derives it from
        /// another field.
        /// </summary>
        public int TID;
        public TalkTypes Type;                  // 대화 종류
        public int BubblePointIndex;            // 말풍선 포인트 인덱스
        public StageNames Stage;                // 어느 스테이지에서 나오는 대화인지
        public TutorialNames Tutorial;          // 어느 튜토리얼에 대한 대화인자
        public TutorialNames CompleteTutorial;  // 이 대화가 끝난 후 완료 처리할 튜토리얼

        public int Affinity;                    // 친밀도
        public NpcNames TalkCharacter;          // 혜성인들 대화 캐릭터
        public SpeakerNames Speaker;            // 대사하는 캐릭터
        public CharacterNames Player;           // Player의 캐릭터 명

        public bool IsComplete;                 // 대화 완료를 기록할 때는 모두 읽은 이후 처리

        /// <summary>
        /// Paragraph, MaxParagraph, Index and IsEnd are plain stored values with no logic attached
        /// in this class.
        /// </summary>
        public int Paragraph;                   // 단락
        public int MaxParagraph;                // 단락의 총 대화 수
        public int Index;                       // 단락 내 순번
        public bool IsEnd;                      // 단락이 끝나는 대화인가?

        public string Korean;                   // 한국어
        public string English;                  // 영어
        public string ChineseSimplified;        // 중국어 간체
        public string ChineseTraditional;       // 중국어 번체
        public string Japanese;                 // 일본어
        public string Russian;                  // 러시아어
        public string German;                   // 독일어

        public int GetKey()
        {
            return TID;
        }

        /// <summary>
        /// Same mapping as StringData.GetValue: exact, case-sensitive names pick a column, and
        /// anything else, null included, returns English.
        /// </summary>
        public string GetValue(string language)
        {
            switch (language)
            {
                case "Korean":
                    return Korean;

                case "English":
                    return English;

                case "ChineseSimplified":
                    return ChineseSimplified;

                case "ChineseTraditional":
                    return ChineseTraditional;

                case "Japanese":
                    return Japanese;

                case "Russian":
                    return Russian;

                case "German":
                    return German;

                default:
                    return English;
            }
        }

        /// <summary>
        /// Empty, so TID and every column keep their loaded values.
        /// </summary>
        public void ParseData()
        {
        }

        public string GetString()
        {
            // Without GameApp.data there is no setting to query, so English is returned rather
            // than dereferencing null.
            if (GameApp.data == null)
            {
                return English;
            }

            GameLanguages language = GameApp.data.setting.GetLanguage();
            switch (language)
            {
                case GameLanguages.Korean:
                    return Korean;

                case GameLanguages.English:
                    return English;

                case GameLanguages.ChineseSimplified:
                    return ChineseSimplified;

                case GameLanguages.ChineseTraditional:
                    return ChineseTraditional;

                case GameLanguages.Japanese:
                    return Japanese;

                case GameLanguages.Russian:
                    return Russian;

                case GameLanguages.German:
                    return German;

                // Languages with no case of their own also fall back to English.
                default:
                    return English;
            }
        }

        /// <summary>
        /// Every field is a value type or an immutable string, so the clone shares nothing mutable
        /// with the source and can be edited freely.
        /// </summary>
        public TalkStringData Clone()
        {
            var clone = new TalkStringData
            {
                TID = this.TID,
                Type = this.Type,
                BubblePointIndex = this.BubblePointIndex,
                Stage = this.Stage,
                Tutorial = this.Tutorial,
                CompleteTutorial = this.CompleteTutorial,

                Affinity = this.Affinity,
                TalkCharacter = this.TalkCharacter,
                Speaker = this.Speaker,
                Player = this.Player,

                IsComplete = this.IsComplete,
                Paragraph = this.Paragraph,
                MaxParagraph = this.MaxParagraph,
                Index = this.Index,
                IsEnd = this.IsEnd,

                Korean = this.Korean,
                English = this.English,
                ChineseSimplified = this.ChineseSimplified,
                ChineseTraditional = this.ChineseTraditional,
                Japanese = this.Japanese,
                Russian = this.Russian,
                German = this.German
            };

            return clone;
        }
    }
}
