using UnityEngine;
using System.IO;

namespace DravatroSerialization
{
	/// <summary>
	/// Writes and reads one value of a save. Each value is preceded by a tag of its type, so a read
	/// of the wrong kind of data throws as surely as a read past the end.
	/// </summary>
	public static class DravatroSerializer<T>
	{
		static readonly byte m_Tag = TagOf(typeof(T));

		static byte TagOf(System.Type _type)
		{
			if(_type == typeof(string))	return (byte)'S';
			if(_type == typeof(int))	return (byte)'I';
			if(_type == typeof(bool))	return (byte)'B';
			if(_type == typeof(float))	return (byte)'F';
			return 0;
		}

		public static void Write(BinaryWriter _writer, T _value)
		{
			if(m_Tag == 0)
				throw new System.NotSupportedException("DravatroSerializer : " + typeof(T).Name);

			_writer.Write(m_Tag);
			object _obj = _value;
			switch((char)m_Tag)
			{
				case 'S': _writer.Write((string)_obj ?? string.Empty); break;
				case 'I': _writer.Write((int)_obj); break;
				case 'B': _writer.Write((bool)_obj); break;
				case 'F': _writer.Write((float)_obj); break;
			}
		}

		public static void Read(BinaryReader _reader, ref T _value)
		{
			if(m_Tag == 0)
				throw new System.NotSupportedException("DravatroSerializer : " + typeof(T).Name);

			if(_reader.ReadByte() != m_Tag)
				throw new InvalidDataException("DravatroSerializer : " + typeof(T).Name + " expected");

			object _obj = null;
			switch((char)m_Tag)
			{
				case 'S': _obj = _reader.ReadString(); break;
				case 'I': _obj = _reader.ReadInt32(); break;
				case 'B':
					byte _b = _reader.ReadByte();
					if(_b > 1)
						throw new InvalidDataException("DravatroSerializer : bad bool");
					_obj = _b == 1;
					break;
				case 'F': _obj = _reader.ReadSingle(); break;
			}
			_value = (T)_obj;
		}
	}
}

/// <summary>
/// The save's cipher: a magic word, the length, the bytes XORed with a keyed rolling stream, and a
/// checksum of the clear bytes. Anything that does not match throws.
/// </summary>
public static class DataTransform
{
	const uint MAGIC	= 0x31565244;	// "DRV1"
	const uint KEY		= 0x5EA7C0DE;

	public static void Encrypt(Stream _input, Stream _output)
	{
		byte[] _data = ReadToEnd(_input);
		BinaryWriter _writer = new BinaryWriter(_output);
		_writer.Write(MAGIC);
		_writer.Write(_data.Length);
		_writer.Write(Transform(_data, true));
		_writer.Write(Checksum(_data));
		_writer.Flush();
	}

	public static void Decrypt(Stream _input, Stream _output)
	{
		BinaryReader _reader = new BinaryReader(_input);
		if(_reader.ReadUInt32() != MAGIC)
			throw new InvalidDataException("DataTransform : not a save");

		int _length = _reader.ReadInt32();
		if(_length < 0 || _length > _input.Length - _input.Position - 4)
			throw new InvalidDataException("DataTransform : bad length");

		byte[] _data = Transform(_reader.ReadBytes(_length), false);
		if(_reader.ReadUInt32() != Checksum(_data))
			throw new InvalidDataException("DataTransform : bad checksum");

		_output.Write(_data, 0, _data.Length);
		_output.Seek(0, SeekOrigin.Begin);
	}

	static byte[] ReadToEnd(Stream _input)
	{
		MemoryStream _copy = new MemoryStream();
		_input.CopyTo(_copy);
		return _copy.ToArray();
	}

	// Each byte is XORed with the state, which then moves on with the cipher byte.
	static byte[] Transform(byte[] _data, bool _encrypt)
	{
		byte[] _result = new byte[_data.Length];
		uint _state = KEY;
		for(int i = 0; i < _data.Length; i++)
		{
			_result[i] = (byte)(_data[i] ^ (_state >> 24));
			byte _cipher = _encrypt ? _result[i] : _data[i];
			_state = _state * 1664525u + 1013904223u + _cipher;
		}
		return _result;
	}

	// FNV-1a.
	static uint Checksum(byte[] _data)
	{
		uint _hash = 2166136261u;
		foreach(byte _b in _data)
			_hash = (_hash ^ _b) * 16777619u;
		return _hash;
	}
}

public static class DRAVATRODebug
{
	public static void AssertFail(bool _condition, string _message)
	{
		if(!_condition)
			Debug.LogError(_message);
	}
}

/// <summary>
/// One part of the save: its id (the PlayerPrefs key) and the owner's load, save and reset.
/// </summary>
public class RegisteredGameData
{
	public delegate void Load(BinaryReader _reader);
	public delegate void Save(BinaryWriter _writer);
	public delegate void Reset();

	public readonly string	managerId;
	public readonly Load	m_Load;
	public readonly Save	m_Save;
	public readonly Reset	m_Reset;

	public RegisteredGameData(string _id, Load _load, Save _save, Reset _reset)
	{
		managerId	= _id;
		m_Load		= _load;
		m_Save		= _save;
		m_Reset		= _reset;
	}
}
