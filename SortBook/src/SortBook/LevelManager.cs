/*
 * Loads the current level's book list. The given day and the level number saved in SaveData pick a
 * Level from Context, which is recorded both in Context and here. A builder chosen by the level's
 * first book model then turns it into Book objects. CurLevelData and GetPairs read the stored
 * Level, so GetLevelBookData must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace SortBook
{
    public class LevelManager : MonoBehaviour
    {
        public static LevelManager Instance;

        void Awake()
        {
            Instance = this;
        }

        public Level CurLevelData
        {
            get
            {
                return lvData;
            }
        }

        private int groups;  //数据列表最大组数

        /// <summary>
        /// The lv argument is not read; the groups field is returned as is.
        /// </summary>
        public int GetTypeAmount(int lv)  //获得数据列表最大组数
        {
            return groups;
        }

        public BigLevel GetBigLevel(int day)
        {
            return Context.GetDayData(day);
        }

        /// <summary>
        /// The Day argument picks the day data, but the level number always comes from the save.
        /// </summary>
        private Level LoadLevelEntity(int Day)
        {
            int level = getCurLevelOfDay();
            return Context.GetDayData(Day).GetLevel(level);
        }

        private int getCurLevelOfDay()
        {
            return SaveData.playerData.CurDayLevel;
        }

        public void SetCurLevelOfDay(int level)
        {
            SaveData.playerData.CurDayLevel = level;
        }


        /// <summary>
        /// 将配置文件料子的字符串内容对应配置文件的数据上,同时包含随机生成的料子
        /// </summary>
        public List<Book> GetLevelBookData(int day)
        {
            var levelEntity = LoadLevelEntity(day);
            Context.SetCurLevel(levelEntity);
            lvData = levelEntity;
            return GetBookDataBuilder(levelEntity).BuidCurLevelBookData(levelEntity);
        }

        internal int CurDayLevelCount()
        {
            return Context.GetDayData(SaveData.playerData.CurDay).levels.Count;
        }

        private Level lvData;

        /// <summary>
        /// Group count of the stored level; BookCaseManager.CheckIfWin uses it to decide when the
        /// shelf is finished.
        /// </summary>
        internal int GetPairs()
        {
            return lvData.Groups;
        }

        /// <summary>
        /// Only the first bookUIData entry decides the builder; a model not listed returns null.
        /// </summary>
        private BookDataBuilder GetBookDataBuilder(Level level)
        {
            switch (level.bookUIData[0].bookModel)
            {
                case BookModel.xiaoShuo:
                    return new FictionBookDataBuilder();
                case BookModel.waiWen:
                    return new EnBookDataBuilder();
                case BookModel.wenXian:
                    return new ReferenceBookDataBuilder();
                case BookModel.xieZhen:
                    return new AlbumBookDataBuilder();
                case BookModel.lianHuanHua:
                    return new JigSawBookDataBuilder();
                case BookModel.diTu:
                    return new MapBookDataBuilder();
                case BookModel.ziDian:
                    return new DicBookDataBuilder();
                case BookModel.gongJu:
                    return new TooBookDataBuilder();
                case BookModel.manHua:
                    return new ComicBookDataBuidder();
                case BookModel.manHuaPx:
                    return new ComicBookDataPxBuidder();
            }
            return null;
        }
    }
}
