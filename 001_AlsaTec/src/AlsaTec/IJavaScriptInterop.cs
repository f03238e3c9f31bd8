/*
 * Methods a hosted web page can call on the desktop side: login and session events, SQL execution
 * and table insert, update and delete, printing, printer and local settings, cash payment, page
 * navigation, window control, M1 card access and string encryption.
 */
namespace AlsaTec
{
    public interface IJavaScriptInterop
    {
        void showMsg(object msg);
        void showErrorMsg(object msg);
        int getHostType();
        void setCurrentUser(object userCookie);
        string getGuid();
        bool login(string userid, string pwd);
        void loginSuccess(string userid);
        void logOut(string userid);
        void jiaoZhangSuccess(string userid);
        bool updateBaseData(string cookie);
        void uploadBusinessData();
        /// <summary>
        /// The overload below passes args alongside the SQL text, as executeQuery does, which
        /// returns its result as a string.
        /// </summary>
        bool execute(string strSql);
        bool executeBatch(object strSqls);
        bool execute(string strSql, object args);
        bool insert(string tableName, object JsonData);
        /// <summary>
        /// update and delete return an int while insert returns bool; the where text is passed
        /// apart from the table name.
        /// </summary>
        int update(string tableName, string JsonData, string @where);
        int delete(string tableName, string @where);
        string executeQuery(string strSql, object args);
        bool print(string printID, object printContents);
        string getServerUrl();
        void setLocalPrinter(string printerID);
        string getLocalPrinter();
        string payCashJson(string jsonData);
        bool payCashAmount(double money, string userid);
        /// <summary>
        /// A plain name-value pair sits alongside typed setters and getters for string, int and
        /// bool, each keyed by name.
        /// </summary>
        void setLocalSettings(string name, string value);
        void setLocalSettingsString(string name, string value);
        void setLocalSettingsInt(string name, int value);
        void setLocalSettingsBoolean(string name, bool value);
        string getLocalSettings(string name);
        string getLocalSettingsString(string name);
        int getLocalSettingsInt(string name);
        bool getLocalSettingsBoolean(string name);
        string getPrinterState();
        void loadMainPage();
        void loadNavigationPage();
        void loadLoginPage();
        string getSystemPriterStr();
        void minimizeWindow();
        void closeWindow();
        /// <summary>
        /// readM1Card and writeM1Card take the baud rate as a string.
        /// </summary>
        string readM1Card(string baud);
        int writeM1Card(string writestr, string baud);
        string encryptStr(string param);
    }
}
