/*
 * Stores level progress as one integer in a text file under Application.persistentDataPath. Awake
 * fills the static paths and creates the file holding -1 if it is missing, so Save and Read rely
 * on Awake having run first. Save writes the number and Read returns the file's first line.
 */
using System.IO;
using UnityEngine;

public class FileSave : MonoBehaviour
{
    public static string directoryPath;
    public static string filePath;

    // Start is called before the first frame update
    void Awake()
    {
        directoryPath = Application.persistentDataPath;
        filePath = Application.persistentDataPath + "//obvorio_TheWar_wudi.txt";

        Create();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static void Create()
    {
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }
        if (!File.Exists(filePath))
        {
            FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite);
            StreamWriter sw = new StreamWriter(fs);
            // -1 means no level completed, so GateManager's (-1 + 1) % 20 starts at index 0.
            sw.Write("-1");
            sw.Close();
            fs.Close();
        }
    }
    //保存数据到文件中
    public static void Save(int score)
    {
        FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite);
        StreamWriter sw = new StreamWriter(fs);
        sw.WriteLine(score);

        sw.Close();
        fs.Close();
    }
    //从文件中读取数据
    public static string Read()
    {


        FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite);
        StreamReader sr = new StreamReader(fs);

        string content = sr.ReadLine();
        sr.Close();
        fs.Close();
        return content;
    }
}
