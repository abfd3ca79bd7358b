/*
 * Finds the downloaded content entry for a requested asset and turns it into a local file path or
 * a texture. GetContentsList scans the entry list once and returns the first entry that fits a
 * name rule. The rule is chosen from the numeric type code, passed as a string, and from the
 * substitute argument. CriLocalFilePath and UnitTextueMaterial build the local path from that
 * entry's directory and file name under the download root. UnitTextueMaterial then reads the file
 * through GetBinaryLocalLoad into a Texture2D. The enums give names to some of the same numeric
 * codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Api;
using UnityEngine;

using System.IO;
using Extention;
using System.Text.RegularExpressions;

namespace Helper
{
	public class ContentsHandler : SingletonMonoBehaviourFast<ContentsHandler>
	{
		/// <summary>
		/// アイコン画像のファイルタイプID（レイド報酬のアイコン）
		/// </summary>
		public enum ContentFactoryType
		{
			/// <summary>
			/// These values coincide with LocalPath 362 and 363 and with the status codes in
			/// GetContentsList.
			/// </summary>
			ACCESSORY_IMAGE_SQUARE_SCALE34 = 362,	// アクセサリ画像（正方形）
			UNIT_IMAGE_S_SCALE20 = 363,		// アイテム・素材アイコン
		}

		/// <summary>
		/// コンテンツのファイルタイプID（GetContentsList の種別番号）
		/// </summary>
		public enum CONTENTS_TYPE
		{
			/// <summary>
			/// Same value as the ITEM code in GetContentsList, whose rule compares org_name with
			/// the id exactly as given.
			/// </summary>
			MATERIAL_IMAGE_FILENAME = 351,	// 素材画像（ITEM）
		}

		/// <summary>
		/// 画像のファイルタイプID（プレゼント・フレンドのアイコン）
		/// </summary>
		public enum LocalPath
		{
			PREZENT_ITEM_ICON_361 = 361,	// アイテム
			PREZENT_ITEM_ICON_362 = 362,	// スキルアイテム
			PREZENT_ITEM_ICON_363 = 363,	// スタミナ・スタンプ・オーブ・コイン
			PREZENT_ITEM_ICON_371 = 371,	// ユニット
			/// <summary>
			/// Shares 371 with PREZENT_ITEM_ICON_371. With two names on one value, ToString of 371
			/// may return either name, while numeric casts are unaffected.
			/// </summary>
			UNIT_CARACTER_371 = 371,		// ユニットのアイコン
		}

        /// <summary>
        /// USM（cri素材）ローカル用ファイルパスの取得
        /// </summary>
        /// <returns>ファイルCriLocalFilePath</returns>
        /// <param name="usmId">Usm identifier.</param>
        /// <param name="type">Type.</param>
        public static string CriLocalFilePath(string usmId, string type, List<ContentsEntity.Contents> contentsList, string motionType = "")
		{
			// Stays empty when no entry matches.
			string path = string.Empty;
            ContentsEntity.Contents contents = GetContentsList(usmId, type, contentsList, motionType);
			if (contents != null) {
				// Root, directory and file_name are joined with no separator added, so any
				// separators must come from those values.
				path = string.Format ("{0}{1}{2}", 
					StreamingAssetsHelper.GetDownLoadPath(), 
					contents.directory, 
					contents.file_name);
				// A missing file is only logged; the built path is still returned.
				if (File.Exists(path) != true)
				{
					Debug.LogError ("File not found : " + path);
				}
			}
			return path;
		}
		/// <summary>
		/// PNG（画像ファイル）Materialへ渡すテクスチャ取得
		/// </summary>
		/// <returns>取得テクスチャ</returns>
		/// <param name="itemId">Item identifier.</param>
		/// <param name="type">Type.</param>
		/// <param name="height">Height.</param>
		/// <param name="width">Width.</param>
		/// <param name="depth">Depth.</param>
		/// <param name="substitute">Substitute.</param>
        public static Texture2D UnitTextueMaterial(string itemId, string type, List<ContentsEntity.Contents> contentsList, int height = 0, int width = 0, int depth = 0, string substitute = "")
        {
			// LoadImage resizes this 4x4 placeholder to the image's own dimensions.
			Texture2D texture2d = new Texture2D (4, 4, TextureFormatHelper.TextureFormat (), false);

            ContentsEntity.Contents contents = GetContentsList(itemId, type, contentsList, substitute);
            if (contents != null) { 
				string path = string.Format ("{0}{1}{2}", 
					StreamingAssetsHelper.GetDownLoadPath (), 
					contents.directory, 
					contents.file_name);
				// A missing file yields null, the same result as no matching entry.
				if (File.Exists (path) != true) {
					Debug.LogError ("File check is not found : " + path);
					texture2d = null;
				} else {
					texture2d.LoadImage (GetBinaryLocalLoad (path));
					// Apply(true, true) uploads to the GPU and drops the CPU-side copy, so scripts
					// can no longer read the texture's pixels.
					texture2d.Apply (true, true);
				}
                return texture2d;
            }
            return null;
        }

		/// <summary>
		/// Reads the whole file into memory, and closing the reader also closes the stream. The int
		/// cast limits files to about 2 GB, and File.Open throws when the file is absent, so
		/// UnitTextueMaterial checks existence first.
		/// </summary>
		public static byte[] GetBinaryLocalLoad(string path){
			FileStream fs = File.Open (path, FileMode.Open);
			BinaryReader br = new BinaryReader (fs);
			byte[] bin = br.ReadBytes ((int)br.BaseStream.Length);
			br.Close ();
			return bin;
		}

		/// <summary>
		/// ダウンロードIDと形式から対応するデータを探す
		/// </summary>
		/// <returns>データ</returns>
		/// <param name="itemId">ダウンロードID</param>
		/// <param name="type">形式</param>
		/// <param name="substitute">Substitute.</param>
		public static ContentsEntity.Contents GetContentsList(string itemId, string type, List<ContentsEntity.Contents> contentsList, string substitute = ""){

			ContentsEntity.Contents result = null;
			// Default name, which several branches reassign before comparing.
			string searchOrgName = itemId + ".png";

			//CRI規定の拡張子で分岐
			int SE_TYPE = 321; //.USM
			int VOICE_TYPE = 371; //.acb
			int UNIT_VOICE_TYPE = 372; //.awb
			int UNIT_MOTION_TYPE = 373; //.USM
			int UNIT_TEXTURE = 361;
			int UNIT_TEXTURE_PARENT = 364;
			int UNIT_TEXTURE_STATUS = 363;
			int UNIT_TEXTURE_STATUS_CHARGE = 362;
			int BATTLE_BACKGROUND = 322;
			int CUT_IN = 323;
			int ITEM = 351;
			int GACHA = 370;
			int RANKING_BACKGROUND = 332;
			int MUSIC = 341;

			// Linear scan in which each break keeps the first matching entry; an empty list or no
			// match returns null. The branch is picked by comparing type with each code's decimal
			// text, such as "371". For most codes the branch is the same for every entry, but the
			// SE branch also depends on each entry's name.
			foreach (ContentsEntity.Contents contents in contentsList)
			{
                // Voice codes match only when substitute is set. org_name must equal the
                // substitute or the substitute plus ".png", and file_type_id must equal type. An
                // empty substitute therefore finds nothing.
                if (type == VOICE_TYPE.ToString() || type == UNIT_VOICE_TYPE.ToString())
				{

					if (substitute != string.Empty)
					{
						searchOrgName = substitute + ".png";
						if ( contents.file_type_id == type && contents.org_name == substitute)
						{
							result = contents;
							break;
						} 
						else if (contents.file_type_id == type && contents.org_name == searchOrgName)
						{
							result = contents;
							break;
						}
					}

                } else if (type == UNIT_TEXTURE.ToString())
				{

					// Each pattern here is a character class, so IsMatch only tests the name's
					// last character against the listed characters; "1001_l.png" ends in g and
					// passes. The substitute "L" or "S" then chooses between the _l.png and _s.png
					// names.
					if (Regex.IsMatch (contents.org_name, "[(*_l.png)]$") && substitute == "L")
					{
						searchOrgName = itemId +"_l.png";
						if (contents.org_name == searchOrgName)
						{
							result = contents;
							break;
						}
					} 
					else if (Regex.IsMatch(contents.org_name, "[(*_s.png)]$") && substitute == "S")
					{
						searchOrgName = itemId +"_s.png";
						if (contents.org_name == searchOrgName)
						{
							result = contents;
							break;
						}
					}
                }
				else if (type == UNIT_MOTION_TYPE.ToString())
				{
					// Motion names are itemId plus a suffix chosen by comparing substitute with
					// UnitMotionType names; Wait with 1001 gives 1001_wait.usm. Only org_name is
					// compared, not file_type_id. Branches are tried in order, and one is entered
					// only when both its last-character test and its substitute pass.
					if (Regex.IsMatch (contents.org_name, "[(*_damage.usm)]$") && substitute == UnitMotionType.Damage.ToString())
					{
						string damageName = itemId +"_damage.usm";
						if (contents.org_name == damageName)
						{
							result = contents;
							break;
						}
					} 
					else if (Regex.IsMatch (contents.org_name, "[(*_wait.usm)]$") && substitute == UnitMotionType.Wait.ToString())
					{
						string waitName = itemId +"_wait.usm";
						if (contents.org_name == waitName)
						{
							result = contents;
							break;
						}
					} 
					else if (Regex.IsMatch (contents.org_name, "[(*_attack.usm)]$") && substitute == UnitMotionType.Attack.ToString())
					{
						string attackName = itemId +"_attack.usm";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*_attack1.usm)]$") && substitute == UnitMotionType.RaidAttackOne.ToString())
					{
						string attackName = itemId +"_attack1.usm";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*_attack2.usm)]$") && substitute == UnitMotionType.RaidAttackAll.ToString())
					{
						string attackName = itemId +"_attack2.usm";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*_attack_ef1.usm)]$") && substitute == UnitMotionType.RaidAttackEffectOne.ToString())
					{
						string attackName = itemId +"_attack_ef1.usm";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*_attack_ef2.usm)]$") && substitute == UnitMotionType.RaidAttackEffectAll.ToString())
					{
						string attackName = itemId +"_attack_ef2.usm";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*_end.usm)]$") && substitute == UnitMotionType.RaidEnd.ToString())
					{
						string attackName = itemId +"_end.usm";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*_run.png)]$") && substitute == UnitMotionType.Run.ToString())
					{
						string attackName = itemId +"_run.png";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*.png)]$") && substitute == UnitMotionType.RaidTargetPanel.ToString())
					{
						// Target panel uses the bare id plus .png, while the next three add _bn,
						// _ra and _sm before the extension.
						string attackName = itemId +".png";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*.png)]$") && substitute == UnitMotionType.RaidPanelImage.ToString())
					{
						string attackName = itemId +"_bn.png";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*.png)]$") && substitute == UnitMotionType.RaidRankingImage.ToString())
					{
						string attackName = itemId +"_ra.png";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*.png)]$") && substitute == UnitMotionType.RaidSummonImage.ToString())
					{
						string attackName = itemId +"_sm.png";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*_cut.usm)]$") && substitute == UnitMotionType.CutIn.ToString())
					{
						string attackName = itemId +"_cut.usm";
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*.acb)]$") && substitute == ".acb")
					{
						// Voice sheets in this branch use a prefixed name: 1001 with ".acb" gives
						// CueSheetUnitVoice_1001.acb.
						string attackName = "CueSheetUnitVoice_" + itemId + substitute;
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
					else if (Regex.IsMatch (contents.org_name, "[(*.awb)]$") && substitute == ".awb")
					{
						string attackName = "CueSheetUnitVoice_" + itemId + substitute;
						if (contents.org_name == attackName)
						{
							result = contents;
							break;
						}
					}
				} else if (type == BATTLE_BACKGROUND.ToString())
				{
					// The class holds the letters of BattleSequence_RareEnemy. A name ending in
					// .usm passes because m is listed and takes the rare-enemy rule. A name ending
					// in .png does not, because g is absent, and takes the plain .png rule.
					if (Regex.IsMatch (contents.org_name, "[(*BattleSequence_RareEnemy)]$"))
					{
						string battleRareName = string.Empty;
						// A substitute naming none of the three values leaves the name empty.
						if (BattleSequenceRareEnemy.BattleSequenceRareEnemy.ToString() == substitute)
						{
							battleRareName = "BattleSequence_RareEnemy.usm";
						}
						else if (BattleSequenceRareEnemy.BattleSequenceRareEnemyON.ToString() == substitute)
						{
							battleRareName = "BattleSequence_RareEnemy_ON.usm";
						}
						else if (BattleSequenceRareEnemy.BattleSequenceRareEnemyOFF.ToString() == substitute)
						{
							battleRareName = "BattleSequence_RareEnemy_OFF.usm";
						}
						if (contents.org_name == battleRareName)
						{
							result = contents;
							break;
						}
					} else
					{
						searchOrgName = itemId + ".png";
						if (contents.file_type_id == type && contents.org_name == searchOrgName)
						{
							result = contents;
							break;
						}
					}
				} else if (type == CUT_IN.ToString())
				{
					// Cut-ins, and gacha below, match itemId + ".usm" by name alone.
					string cutInName = itemId + ".usm";
					if (contents.org_name == cutInName)
					{
						result = contents;
						break;
					}

				} else if (type == ITEM.ToString())
				{
					// Items match org_name exactly as itemId, with no extension added.
					string cutInName = itemId;
					if (contents.org_name == cutInName)
					{
						result = contents;
						break;
					}

				} else if (Regex.IsMatch (contents.org_name, "[(*.usm)]$") && type == SE_TYPE.ToString())
				{
					string cutInName = itemId;
					if (contents.org_name == cutInName)
					{
						result = contents;
						break;
					}
				} else if (type == GACHA.ToString())
				{
					string cutInName = itemId + ".usm";
					if (contents.org_name == cutInName)
					{
						result = contents;
						break;
					}
				} else if (type == RANKING_BACKGROUND.ToString())
				{
					// Tries the exact id first, then the id plus .png with a type check.
					string cutInName = itemId;
					if (contents.org_name == cutInName)
					{
						result = contents;
						break;
					}
					searchOrgName = itemId + ".png";
					if (contents.file_type_id == type && contents.org_name == searchOrgName)
					{
						result = contents;
						break;
					}
				} else if (type == UNIT_TEXTURE_STATUS_CHARGE.ToString())
				{
					// Uses substitute, not itemId, as the file name.
					searchOrgName = substitute + ".png";
					if (contents.file_type_id == type && contents.org_name == searchOrgName)
					{
						result = contents;
						break;
					}
				} else if (type == MUSIC.ToString())
				{
					searchOrgName = itemId + ".png";
					// Also requires the directory to contain substitute; an empty substitute
					// matches any directory.
					if (contents.file_type_id == type && contents.org_name == searchOrgName && contents.directory.Contains(substitute))
					{
						result = contents;
						break;
					}
				}
				else
				{
					// Fallback for every other code: the id plus .png, with a matching
					// file_type_id.
					searchOrgName = itemId + ".png";
					if (contents.file_type_id == type && contents.org_name == searchOrgName)
					{
						result = contents;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// フォルダー指定のroll側作りなおす
		/// </summary>
		/// <returns>The split search.</returns>
		/// <param name="targetStr">Target string.</param>
		string[] FolderSplitSearch(string targetStr){
			// The input needs at least one '/', or reading element 1 throws
			// IndexOutOfRangeException; the full split array is returned.
			string[] orgFoldorNames = targetStr.Split('/');
			Debug.Log(orgFoldorNames[1] +" データ抽出 ");
			return orgFoldorNames;
		}

		/// <summary>
		/// ファイル名の暗号化し直し戻す
		/// </summary>
		/// <returns>The file name.</returns>
		/// <param name="targetName">Target name.</param>
		string DecryptFileName(string targetName){
			//URL×××.pngの場合のデータ復号化
			string targetCommon = WWW.UnEscapeURL(targetName);
			// Unescaping a second time decodes names that were percent-encoded twice. The result
			// is passed to AES256Cipher.AES_decrypt, whose output is returned.
			string targetOrg = WWW.UnEscapeURL(targetCommon);
			string targetPath = new AES256Cipher().AES_decrypt(targetOrg, "");
			return targetPath;
		}
    }
}
