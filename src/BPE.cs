using System.Collections.Generic;

/// <summary>
/// Byte pair decoding in the block format of Philip Gage's byte pair encoding (1994). Each block is
/// a pair table, a two-byte big-endian size and that many packed bytes; a code that is not its own
/// left half stands for its pair, which may hold further pairs.
/// </summary>
public class BPE {

	public byte[] decode(byte[] input) {
		List<byte> output = new List<byte>();
		byte[] left = new byte[256];
		byte[] right = new byte[256];
		Stack<byte> stack = new Stack<byte>();
		int pos = 0;

		while (pos < input.Length) {
			//ペア表: 自分自身を指すコードは文字そのもの
			for (int c = 0; c < 256; c++) {
				left[c] = (byte)c;
			}
			int code = 0;
			while (true) {
				int count = input[pos++];
				// A count above 127 skips that many codes less 127, which stay literal, and reads one entry.
				if (count > 127) {
					code += count - 127;
					count = 0;
				}
				if (code == 256) {
					break;
				}
				for (int i = 0; i <= count; i++, code++) {
					left[code] = input[pos++];
					if (code != left[code]) {
						right[code] = input[pos++];
					}
				}
				if (code == 256) {
					break;
				}
			}

			int size = 256 * input[pos] + input[pos + 1];
			pos += 2;

			//展開
			int read = 0;
			while (read < size || stack.Count > 0) {
				byte c;
				if (stack.Count > 0) {
					c = stack.Pop();
				} else {
					c = input[pos++];
					read++;
				}
				if (c == left[c]) {
					output.Add(c);
				} else {
					stack.Push(right[c]);
					stack.Push(left[c]);
				}
			}
		}
		return output.ToArray();
	}
}
