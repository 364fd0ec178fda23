/*
 * Holds one material edit that Execute applies to a given Material: panning a texture offset,
 * changing a colour's alpha or RGB, or swapping in a texture from the textures array. The operands
 * are strings. input1 picks the operation or texture slot, input2 names the shader property, and
 * input3 to input5 carry numbers read through eXtendsConvert.ToFloat. An empty input1 or input2
 * logs a hint and leaves the material untouched. Panning, add, subtract, multiply and divide build
 * on the material's current value, so repeated calls accumulate.
 */
using UnityEngine;

[System.Serializable]
public class TextureParameter
{
	public enum Instruction
    {
        Panner,
        SetAlpha,
        SetColor,
        SetTexture,
    }

    public Instruction instruction;
    public string input1;
    public string input2;
    public string input3;
    public string input4;
    public string input5;

    public Texture2D[] textures;
    public Color[] colors;
    
    /// <summary>
    /// Nothing carries over between calls except the normalised input1.
    /// </summary>
    public void Execute(Material mat)
    {
        switch (instruction)
        {
            case Instruction.Panner:

                // input1 is normalised in place, so the field keeps the trimmed lower-case text
                // after the first call. A null input1 or input2 throws here or at the Length
                // check.
                input1 = input1.ToLower();
                input1 = input1.Trim();
                if (input1.Length > 0)
                {
                    if (input2.Length > 0)
                    {
                        // input2 is used untrimmed as the property name whose offset is read and
                        // written back.
                        Vector2 t = mat.GetTextureOffset(input2);


                        if (input1 == "x")
                        {
                            t.x += eXtendsConvert.ToFloat(input3, ".");
                            // Wrapping uses the float remainder, which keeps the sign: 0.95 + 0.1
                            // = 1.05 becomes about 0.05, and -1.2 becomes about -0.2. Values from
                            // -1 to 1, including exactly 1, are left as they are.
                            if (t.x > 1.0f)
                            {
                                t.x = t.x % 1.0f;
                            }
                            else if (t.x < -1.0f)
                            {
                                t.x = t.x % 1.0f;
                            }
                            // The wrapped offset is written back, so it becomes the base for the
                            // next call.
                            mat.SetTextureOffset(input2, t);
                        }
                        else if (input1 == "y")
                        {
                            t.y += eXtendsConvert.ToFloat(input3, ".");
                            if (t.y > 1.0f)
                            {
                                t.y = t.y % 1.0f;
                            }
                            else if (t.y < -1.0f)
                            {
                                t.y = t.y % 1.0f;
                            }
                            mat.SetTextureOffset(input2, t);
                        }
                        else if (input1 == "xy")
                        {
                            // xy reads x from input3 and y from input4 and wraps each axis
                            // separately.
                            t.x += eXtendsConvert.ToFloat(input3, ".");
                            t.y += eXtendsConvert.ToFloat(input4, ".");
                            if (t.x > 1.0f)
                            {
                                t.x = t.x % 1.0f;
                            }
                            else if (t.x < -1.0f)
                            {
                                t.x = t.x % 1.0f;
                            }
                            if (t.y > 1.0f)
                            {
                                t.y = t.y % 1.0f;
                            }
                            else if (t.y < -1.0f)
                            {
                                t.y = t.y % 1.0f;
                            }
                            mat.SetTextureOffset(input2, t);
                        }
                        else
                        {
                            // Any other axis text logs and leaves the material unchanged.
                            Debug.Log("Invalid Operation");
                        }
                    }
                    else
                    {
                        Debug.Log("no material instruction found in Input2,  try adding the desired command like \"_MainTexture\" and make sure it does exist in the material");
                    }
                }
                else
                {
                    Debug.Log(" add the desired axis at Input1 : \"x\" for X axis only, \"y\" for Y axis only, \"xy\" for both,  enter X  on Input3, and Y at Input4");
                }

                break;

            case Instruction.SetAlpha:
                // Same in-place normalisation as Panner, with trimming done first.
                input1 = input1.Trim();
                input1 = input1.ToLower();

                if (input1.Length > 0)
                {
                    if (input2.Length > 0)
                    {
                        // Every branch reads the current colour, changes only its alpha by input3
                        // and writes the colour back. An operation word not listed here matches no
                        // branch and changes nothing, with no log.
                        if (input1 == "add")
                        {
                            Color c2 = mat.GetColor(input2);
                            c2.a += eXtendsConvert.ToFloat(input3, ".");
                            // Only results above 1 are wrapped: 0.8 + 0.5 = 1.3 becomes about 0.3,
                            // while results below 0 and exactly 1 are written unchanged.
                            if (c2.a > 1.0f)
                            {
                                c2.a = c2.a % 1.0f;
                            }
                            // Color is a struct, so the change to the copy from GetColor reaches
                            // the material only through this SetColor call.
                            mat.SetColor(input2, c2);
                        }
                        else if (input1 == "multiply")
                        {
                            Color c2 = mat.GetColor(input2);
                            // Multiply example: alpha 0.6 × 2 = 1.2 is written as about 0.2.
                            c2.a *= eXtendsConvert.ToFloat(input3, ".");
                            if (c2.a > 1.0f)
                            {
                                c2.a = c2.a % 1.0f;
                            }
                            mat.SetColor(input2, c2);
                        }
                        else if (input1 == "subtract")
                        {
                            Color c2 = mat.GetColor(input2);
                            // Subtract example: alpha 0.2 − 0.5 gives -0.3, which is written as it
                            // is because only the upper bound wraps.
                            c2.a -= eXtendsConvert.ToFloat(input3, ".");
                            if (c2.a > 1.0f)
                            {
                                c2.a = c2.a % 1.0f;
                            }
                            mat.SetColor(input2, c2);
                        }
                        else if (input1 == "divide")
                        {
                            Color c2 = mat.GetColor(input2);
                            // For a positive alpha, a parsed divisor of 0 gives infinity, and the
                            // wrap below turns that into NaN.
                            c2.a /= eXtendsConvert.ToFloat(input3, ".");
                            if (c2.a > 1.0f)
                            {
                                c2.a = c2.a % 1.0f;
                            }
                            mat.SetColor(input2, c2);
                        }
                        else if (input1 == "setto")
                        {
                            Color c2 = mat.GetColor(input2);
                            // setto replaces alpha, so 1.5 is stored as about 0.5.
                            c2.a = eXtendsConvert.ToFloat(input3, ".");
                            if (c2.a > 1.0f)
                            {
                                c2.a = c2.a % 1.0f;
                            }
                            mat.SetColor(input2, c2);
                        }
                    }
                    else
                    {
                        Debug.Log(" add the desired attribute to Input2 , exemploe \"_MainColor\" ");
                    }
                }
                else
                {
                    Debug.Log(" add the desired operation at Input1 : \"add\" to add (+), \"multiply\" to multiply (*), \"subtract\" to subtract (-), \"divide\" to subtract (/), \"setto\" to set to the deisred value,  enter the value  at Input3, ");
                }
                break;

            case Instruction.SetColor:

                input1 = input1.Trim();
                input1 = input1.ToLower();
                if (input1.Length > 0)
                {
                    if (input2.Length > 0)
                    {
                        // Same operations as SetAlpha, applied to r, g and b from input3, input4
                        // and input5. All three are parsed for every operation, and alpha is left
                        // alone.
                        if (input1 == "add")
                        {
                            Color c2 = mat.GetColor(input2);
                            // There is no wrapping or clamping here: red 0.7 + 0.5 is written as
                            // 1.2.
                            c2.r += eXtendsConvert.ToFloat(input3, ".");
                            c2.g += eXtendsConvert.ToFloat(input4, ".");
                            c2.b += eXtendsConvert.ToFloat(input5, ".");
                            mat.SetColor(input2, c2);
                        }
                        else if (input1 == "multiply")
                        {
                            Color c2 = mat.GetColor(input2);
                            c2.r *= eXtendsConvert.ToFloat(input3, ".");
                            c2.g *= eXtendsConvert.ToFloat(input4, ".");
                            c2.b *= eXtendsConvert.ToFloat(input5, ".");
                            mat.SetColor(input2, c2);
                        }
                        else if (input1 == "subtract")
                        {
                            Color c2 = mat.GetColor(input2);
                            c2.r -= eXtendsConvert.ToFloat(input3, ".");
                            c2.g -= eXtendsConvert.ToFloat(input4, ".");
                            c2.b -= eXtendsConvert.ToFloat(input5, ".");
                            mat.SetColor(input2, c2);
                        }
                        else if (input1 == "divide")
                        {
                            Color c2 = mat.GetColor(input2);
                            // A parsed divisor of 0 yields infinity, or NaN for a channel that is
                            // already 0.
                            c2.r /= eXtendsConvert.ToFloat(input3, ".");
                            c2.g /= eXtendsConvert.ToFloat(input4, ".");
                            c2.b /= eXtendsConvert.ToFloat(input5, ".");
                            mat.SetColor(input2, c2);
                        }
                        else if (input1 == "setto")
                        {
                            Color c2 = mat.GetColor(input2);
                            // setto overwrites r, g and b, and values outside 0 to 1 are kept.
                            c2.r = eXtendsConvert.ToFloat(input3, ".");
                            c2.g = eXtendsConvert.ToFloat(input4, ".");
                            c2.b = eXtendsConvert.ToFloat(input5, ".");
                            mat.SetColor(input2, c2);
                        }
                    }
                    else
                    {
                        Debug.Log(" add the desired attribute to Input2 , exemploe \"_MainColor\" ");
                    }
                }
                else
                {
                    Debug.Log(" add the desired operation at Input1 : \"add\" to add (+), \"multiply\" to multiply (*), \"subtract\" to subtract (-), \"divide\" to subtract (/), \"setto\" to set to the deisred value, values : r= input3, g=input4, b=input5");
                }
                break;

            case Instruction.SetTexture:
                // input1 is not trimmed or lowered here. It is converted by eXtendsConvert.ToInt32
                // and used as an index into textures, and an index outside the array throws
                // IndexOutOfRangeException.
                if (input1.Length > 0)
                {
                    if (input2.Length > 0)
                    {
                        mat.SetTexture(input2, textures[eXtendsConvert.ToInt32(input1)]);
                    }
                    else
                    {
                        Debug.Log(" add the desired attribute to Input2 , example \"_MainTexture\" ");
                    }

                }
                else
                {
                    Debug.Log(" add the equivalent texture array slot to input 1 ");
                }

                break;
        }
    }
}
