/*
 * Loads the bundled question database once from a Unity text asset and exposes it through a lazily
 * created shared instance. Deserialize does the parsing, and Instance calls it on first access and
 * caches the result.
 */
using System.IO;
using System.Collections.Generic;

public class DataBase
{
	public List<Question> Questions;

	public DataBase ()
	{
	}

	public static DataBase Instance
	{
		get
		{
            if (_instanceInternal == null)
            {
                _instanceInternal = Deserialize("dictatordb");
            }
            return _instanceInternal;
        }
	}

    public static DataBase Deserialize(string filename)
    {
        using (var r = new BinaryReader(new MemoryStream((UnityEngine.Resources.Load(filename) as UnityEngine.TextAsset).bytes)))
        {
            // The two header integers are read first so that the reader lands on the question
            // count.
            int version = r.ReadInt32();
            int languagesCount = r.ReadInt32();
            return new DataBase
            {
                Questions = Serializer.DeserializeQuestions(r)
            };
        }
    }

	private static DataBase _instanceInternal = null;
}
