/*
 * Reads the question database from a binary stream in a fixed order that must match the writer
 * byte for byte. The input starts with an Int32 count, followed by that many questions, and each
 * question ends with a positive and then a negative answer.
 */
using System.Collections.Generic;
using System.IO;

public static class Serializer
{
	// questions
	public static List<Question> DeserializeQuestions(BinaryReader reader)
	{
		// A count of zero or less skips the loop and returns an empty list, while a truncated
		// stream throws EndOfStreamException.
		int size = reader.ReadInt32();
		List<Question> list = new List<Question>();
		for (int i = 0; i < size; i++)
		{
			list.Add(DeserializeQuestion(reader));
		}
		return list;
	}

	private static Question DeserializeQuestion(BinaryReader reader)
	{
		return new Question
		{
			Id = reader.ReadInt32(),
			Text = reader.ReadString(),
			FactionId = reader.ReadInt32(),
			Type = (Question.Types)reader.ReadInt32(),
			Positive = DeserializeAnswer(reader),
			Negative = DeserializeAnswer(reader)
		};
	}

	private static Answer DeserializeAnswer(BinaryReader reader)
	{
		return new Answer
		{
			Text = reader.ReadString(),
			Mark = reader.ReadString(),
			Cost = reader.ReadInt32(),
			Reputation = new[] {reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32()}
		};
	}
}
