/*
 * Sets the attached tk2dTextMesh to the localized text for StringID in Awake, turning literal
 * backslash-n sequences into line breaks and applying the chosen letter case.
 */
using UnityEngine;
using System.Threading;
using System.Globalization;

public class SetLocalizedText : MonoBehaviour {

    public string StringID;

    public CASE_TYPE caseType = CASE_TYPE.UPPER_FIRST;
	
	void Awake () {

        if(caseType == CASE_TYPE.UPPER_FIRST)
        {
            // Lowercasing first lets ToTitleCase, under the current thread culture, capitalize
            // each word's first letter; any other case type falls to plain lowercase.
            GetComponent<tk2dTextMesh>().text = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower());
        }
        else if (caseType == CASE_TYPE.UPPER)
        {
            GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText(StringID).Replace("\\n","\n").ToUpper();
        }
        else
        {
            GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower();
        }
    }
}
