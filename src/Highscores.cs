/*
 * Shows an online highscore table and submits the player's stored best score and name to the
 * server at link. Iniciar must run first, because Referencias caches every UI component that the
 * other methods use. A load sends a GET with tempo and hash, and a submit posts a form. Both
 * replies arrive in WaitForRequest as key/value pairs. After a submit, the reply can reset local
 * data, and then a load follows. Warning switches between the loading, error and name panels of
 * one overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Highscores : MonoBehaviour {
	public Jogo jogo;

	public string link = "http://192.168.25.14:8080/android/blockstorm/highscores.php";
	public int numeroDeLinhas = 16;

	int tempo = 0;

	public Transform nomeTransform;
	private Text nomeTxt;
	private InputField nomeInput;

	public Transform aviso;
	public Transform avisoNome;
	public Transform avisoErro;
	public Transform avisoLoading;

	public Transform[] tabela;
	private Text ranks;
	private Text nomes;
	private Text scores;

	public Transform[] eu;
	private Text meuRank;
	private Text meuScore;

	public Transform[] botoes;
	private Button allTime;
	private Button thisWeek;

	public Transform alterName;
	private Text alterNameTxt;

	public Transform[] textosNome;
	private Text instrucaoTxt;
	private Text erroTxt;

	private Transparencia alfaLoading;
	private float alfaLoadingMax;

	bool auto = true;

	string hash = string.Empty;

	void Awake() {

	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Pulses the loading text by reversing the fade at 0 and at the alpha captured in
		// Referencias.
		if (avisoLoading != null) {
			if (alfaLoading.alfa >= alfaLoadingMax) {
				alfaLoading.fade = -1;
			} else if (alfaLoading.alfa == 0) {
				alfaLoading.fade = 1;
			}
		}
	}

	/// <summary>
	/// Array order matters: columns are rank, name, score; eu is own rank, own score; botoes is
	/// all-time, this-week; textosNome is instruction, error.
	/// </summary>
	private void Referencias() {
		nomeTxt = nomeTransform.gameObject.GetComponent<Text>();
		nomeInput = nomeTransform.parent.gameObject.GetComponent<InputField>();

		ranks = tabela[0].gameObject.GetComponent<Text>();
		nomes = tabela[1].gameObject.GetComponent<Text>();
		scores = tabela[2].gameObject.GetComponent<Text>();

		meuRank = eu[0].gameObject.GetComponent<Text>();
		meuScore = eu[1].gameObject.GetComponent<Text>();

		allTime = botoes[0].gameObject.GetComponent<Button>();
		thisWeek = botoes[1].gameObject.GetComponent<Button>();

		alterNameTxt = alterName.gameObject.GetComponentInChildren<Text>();

		instrucaoTxt = textosNome[0].gameObject.GetComponent<Text>();
		erroTxt = textosNome[1].gameObject.GetComponent<Text>();

		alfaLoading = avisoLoading.gameObject.GetComponent<Transparencia>();
		alfaLoadingMax = alfaLoading.alfa;
	}

	public void Iniciar(Jogo j = null) {

		if (j != null) {
			jogo = j;
		}

		Referencias();

		if (hash == string.Empty) {
			hash = Memoria.Ler<string>("hash", null, string.Empty);
		}

		alterName.gameObject.SetActive(false);

		if (Memoria.Existe("nome")) {
			nomeInput.text = Memoria.Ler<string>("nome");
		}

		// A non-negative score is a result to submit, but the name panel opens first when no name
		// is stored.
		if (jogo.score >= 0) {
			if (!Memoria.Existe("nome")) {
				Warning(3);
			} else {
				Enviar(false);
			}
		} else {
			auto = true;
			CarregarHighs(0);
		}
	}

	/// <summary>
	/// tipo 0 hides the overlay, 1 shows loading, 2 shows the error panel and 3 toggles the name
	/// panel. The input is always refilled from the stored name.
	/// </summary>
	public void Warning(int tipo = 0) {
		aviso.gameObject.SetActive(true);

		avisoNome.gameObject.SetActive(false);
		avisoErro.gameObject.SetActive(false);
		avisoLoading.gameObject.SetActive(false);

		switch (tipo) {
		case 1: //loading
			avisoLoading.gameObject.SetActive(true);
			break;
		case 2: //erro
			avisoErro.gameObject.SetActive(true);
			break;
		case 3: //nome
			jogo.audio.TocarSom("Clique", 1, 1, 0);
			// The button label doubles as the toggle state: if it reads cancel, the panel is open,
			// so this closes it.
			if (alterNameTxt.text == Idioma.ID("cancel")) {
				aviso.gameObject.SetActive(false);
				alterNameTxt.text = Idioma.ID("alter name");
			} else {
				alterNameTxt.text = Idioma.ID("cancel");
				avisoNome.gameObject.SetActive(true);
			}
			if (Memoria.Existe("nome")) {
				instrucaoTxt.text = Idioma.ID("mudar nome");
			} else {
				instrucaoTxt.text = Idioma.ID("inserir nome");
			}
			avisoErro.gameObject.SetActive(false);
			avisoLoading.gameObject.SetActive(false);
			erroTxt.text = string.Empty;
			break;
		default:
			alterNameTxt.text = Idioma.ID("alter name");
			aviso.gameObject.SetActive(false);
			break;
		}

		if (Memoria.Existe("nome")) {
			nomeInput.text = Memoria.Ler<string>("nome");
		} else {
			nomeInput.text = string.Empty;
		}
	}

	public void CarregarHighs(int t = 0) {
		// auto marks a load started by code, which skips the click sound once.
		if (!auto) {
			jogo.audio.TocarSom("Clique", 1, 1, 0);
		} else {
			auto = false;
		}
		ranks.text = scores.text = nomes.text = string.Empty;
		tempo = t;

		Warning(1);

		string url = link + "?tempo=" + tempo + "&hash=" + hash;
		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www));

		// The buttons mark which table is loaded. Any other tempo value leaves them unchanged.
		if (tempo == 0) {
			allTime.interactable = false;
			thisWeek.interactable = true;
		} else if (tempo == 604800) {
			allTime.interactable = true;
			thisWeek.interactable = false;
		}
	}

	public void Enviar(bool comNome = true) {
		// These two names toggle debug mode and return to the menu instead of submitting.
		if (nomeTxt.text != "Debug Mode On" && nomeTxt.text != "Debug Mode Off") {
			
			erroTxt.text = string.Empty;
			if (nomeTxt.text.Length >= 3) {
				string mn = string.Empty;
				auto = true;
				if (comNome) {
					jogo.audio.TocarSom("Clique", 1, 1, 0);
					// mudarnome=1 is added only when a stored name is replaced by a different one.
					if (Memoria.Existe("nome") && nomeTxt.text != Memoria.Ler<string>("nome")) {
						mn = "?mudarnome=1";
					}
					Memoria.Escrever("nome", nomeTxt.text);
				}

				string url = link;
				WWWForm submitForm = new WWWForm();
				// Always sends the stored name, so with comNome false the saved name is used. The
				// score sent is the stored high.
				submitForm.AddField ("nome", Memoria.Ler<string>("nome"));
				submitForm.AddField ("hash", hash);
				submitForm.AddField ("pontos", Memoria.Ler<int> ("high"));
				WWW www = new WWW (url + mn, submitForm);
				StartCoroutine(WaitForRequest(www, true));

				Debug.Log (comNome);

				Warning(1);
			} else {
				erroTxt.text = "Name is too short.";
			}
		} else {
			if (nomeTxt.text == "Debug Mode On") {
				Jogo.DebugMode(true);
			} else if (nomeTxt.text == "Debug Mode Off") {
				Jogo.DebugMode(false);
			}
			jogo.Menu(true);
		}
	}

	IEnumerator WaitForRequest(WWW www, bool enviando = false) {
        yield return www;
        if (www.error == null) {
            Debug.Log("WWW Ok!: " + www.text);
			Dictionary<string, string> rs = Valores.Query(www.text);
			if (!enviando) {
	            Warning(0);
				// Row i finds nome i and pontos i by scanning every key. A row is drawn only if it
				// has points and i is below numeroDeLinhas.
				for (int i = 0; i < rs.Count; i++) {
					string n = string.Empty, p = string.Empty;
					foreach (string s in rs.Keys) {
						if (s == "nome" + i) {
							n = rs[s];
						} else if (s == "pontos" + i) {
							p = rs[s];
						}
					}
					if (i < numeroDeLinhas && p != string.Empty) {
						NovaLinha((i + 1) + ".", n, p, i == 0);
					}

					if (rs.ContainsKey("eu") && Memoria.Existe("nome")) {
						// eu is the player's row index, so eu=4 displays as 5. followed by that
						// row's name.
						if (i == int.Parse(rs["eu"])) {
							meuRank.text = (i + 1) + ". " + rs["nome" + i];
							meuScore.text = rs["pontos" + i];
						}
					} else {
						meuRank.text = meuScore.text = string.Empty;
					}
				}

				alterName.gameObject.SetActive(Memoria.Existe("nome"));
			} else {
				if (rs.ContainsKey("mensagem")) {
					Debug.Log(rs["mensagem"]);
				}
				// Reply 1 resets the stored high to 0, and reply 2 deletes the stored name. Either
				// way the table reloads.
				if (rs.ContainsKey("mensagem") && rs["mensagem"] == "1") {
					Memoria.Escrever("high", 0);
				} else if (rs.ContainsKey("mensagem") && rs["mensagem"] == "2") {
					Memoria.Deletar("nome");
				}
				CarregarHighs();
			}
		} else {
			Debug.Log("WWW Error: " + www.error);
			Warning(2);
		}
	}

	private void NovaLinha(string r, string n, string p, bool primeiraLinha = false) {
		// The first row clears the previous table, and later rows get a leading newline so the
		// three columns stay aligned.
		if (!primeiraLinha) {
			ranks.text += "\n";
			nomes.text += "\n";
			scores.text += "\n";
		} else {
			ranks.text = scores.text = nomes.text = string.Empty;
		}
		ranks.text += r;
		nomes.text += n;
		scores.text += p;
	}
}
