/*
 * Base for condition checks: subclasses answer GetConditions(id) by reading flag arrays and flag
 * sets from the user and system data of the GameDatas instance given to the constructor. Without
 * an instance, the data accessors return null.
 */
namespace Conditions
{
    public abstract class ConditionsBase
    {
        GameDatas _instance;

        public abstract bool GetConditions(object id);

        public ConditionsBase()
        {
            _instance = null;
        }

        public ConditionsBase(GameDatas ins)
        {
            _instance = ins;
        }
        protected UserDataSet _userData
        {
            get { return _instance != null ? _instance.userData : null; }
        }
        protected SystemDataSet _systemData
        {
            get { return _instance != null ? _instance.systemData : null; }
        }

        protected int[] _Flags
        {
            get { return _instance != null ? _instance.userData.Flags : null; }
        }

        protected int[] _sFlags
        {
            get { return _instance != null ? _instance.systemData.Flags : null; }
        }

        protected DataFlagSet _Flg
        {
            get { return _instance != null ? _instance.userData.Flg : null; }
        }

        protected DataFlagSet _sFlg
        {
            get { return _instance != null ? _instance.systemData.Flg : null; }
        }
    }
}
