using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InstallerService : MonoBehaviour
{
    /// <summary>
    /// Código "true", porém MD5.
    /// </summary>
    public static string CODE_TRUE = string.Empty;

    /// <summary>
    /// Código "false", porém MD5.
    /// </summary>
    public static string CODE_FALSE = string.Empty;

    /// <summary>
    /// Caminho do arquivo de resultado de saída (true | false)
    /// </summary>
    public static string outputFilePath = string.Empty;

    /// <summary>
    /// Serviço pode ser executado no Editor do Unity?
    /// </summary>
    readonly bool SERVICE_RUN_IN_EDITOR = true;

    /// <summary>
    /// Caminho do executável do Colecionador.
    /// </summary>
    string currentExecutablePath = string.Empty;

    /// <summary>
    /// GameObject que deve ser destruído.
    /// </summary>
    public GameObject destroyOnService;

    /// <summary>
    /// Label utilizado para mostrar o % de carregamento.
    /// </summary>
    public UILabel progressLabel;

    /// <summary>
    /// Processo da aplicação principal.
    /// </summary>
    XProcess process;

    /// <summary>
    /// Objeto de controle de progresso de carregamento de cena assíncrona.
    /// </summary>
    AsyncOperation loadAsync;

    /// <summary>
    /// Bug bizarro... Antes de executar o evento OnRunTimeExit, esse método está sendo chamado mais de uma vez...
    /// </summary>
    bool hasExited;

    /// <summary>
    /// Invocado pelo sistema antes de qualquer objeto ser inicializado na cena.
    /// </summary>
    void Awake()
    {
        // Instancia a janela do aplicativo quando não é um processo renderizado via Consola.
        if (!XApplication.isTerminal)
        {
            // Only a non-terminal instance gets a visible, focused window. The terminal-launched
            // service stays without one.
            XApplication.SetWindowMode(XApplication.WindowMode.Default);
            XApplication.Focus();
        }
    }

    /// <summary>
    /// Invocado na inicialização da cena e quando ela está 100% carregada.
    /// </summary>
    void Start()
    {
        // Inicializa códigos de resposta e arquivo de saída.
        CODE_TRUE = XCrypto.ToMD5(true.ToString(), "DRADEVO_MD5_SALT_CODE_TRUE");
        CODE_FALSE = XCrypto.ToMD5(false.ToString(), "DRADEVO_MD5_SALT_CODE_FALSE");
        // Path is fixed relative to the current directory. The runtime process has to write its
        // result to this same file for the check in OnRunTimeExit to see it.
        outputFilePath = XDirectory.current + @"\output.dat";

        // Bloqueia execução de qualquer coisa feita pelo serviço.
        if (XApplication.isEditor && SERVICE_RUN_IN_EDITOR || XApplication.isTerminal)
        {
            // Gera arquivo de retorno padrão para ser alterado pelo runtime.
            XFile.WriteAllText(outputFilePath, CODE_FALSE);

            // Destrói objeto de referência.
            if (destroyOnService != null)
                Destroy(destroyOnService);

            // Procura o executável de verdade.
            string[] files = XDirectory.GetFiles(XEnvironment.currentDirectory);
            foreach (string file in files)
            {
                // Takes the first file ending in ".exe" in the order GetFiles returns them. If
                // none matches, the path stays empty and is passed to XProcess.Start as is.
                if (file.EndsWith(".exe"))
                {
                    currentExecutablePath = file;
                    break;
                }
            }

            // Detecta a localização de idioma que está sendo executada.
            string locale = string.Empty;
            string[] cla = XEnvironment.commandLineArguments;
            // Flags are checked in this order and the first match wins. If none is present, no
            // locale argument is added.
            if (cla.Contains("-enUS"))
                locale = "enUS";
            else if (cla.Contains("-ptBR"))
                locale = "ptBR";
            else if (cla.Contains("-esES"))
                locale = "esES";
            // The leading space keeps the locale as its own argument. With "-ptBR" the final
            // arguments are "-popupwindow -ptBR".
            if (!locale.IsEmpty())
                locale = " -" + locale;

            // Cria o executável da aplicação com as mesmas configurações do chamador do processo (terminal).
            process = XProcess.Start(currentExecutablePath, "-popupwindow" + locale);
            process.SetWindowMode(XProcess.WindowMode.Default);
            process.Focus();
        }
        // Bloqueia execução do "serviço".
        else
        {
            // Outside the terminal or editor service path, this instance loads the installer scene
            // instead of starting a process. process stays null, so Update only shows progress.
            DoRuntime();
        }
    }

    /// <summary>
    /// Executa aplicação de verdade.
    /// </summary>
    void DoRuntime()
    {
        XCoroutine.Call(DoRuntimeAsync());
    }

    /// <summary>
    /// Coroutine para carregar cena do runtime.
    /// </summary>
    IEnumerator DoRuntimeAsync()
    {
        // Guarda referência de tempo de progressão do carregamento.
        loadAsync = Application.LoadLevelAsync("InstallerRuntime");
        // loadAsync is kept in a field so Update can read its progress while this coroutine waits.
        yield return loadAsync;
    }

    /// <summary>
    /// Invocado para cada quadro na cena.
    /// </summary>
    void Update()
    {
        // Atualiza porcentagem referente ao carregamento da cena.
        if (loadAsync != null)
        {
            // progress is 0 to 1, so 0.9 becomes 90.
            int progress = (loadAsync.progress * 100f).ToInt32();

            // Nunca deve demonstrar overclock na imagem de progresso.
            if (progress >= 99)
                progress = 100;

            // Armazena progresso no label da tela de atualização.
            progressLabel.text = progress.ToString() + "%";
        }

        // Não funciona no modo do editor do Unity.
        if (process == null)
            return;

        // O processo da aplicação de verdade acabou de ser concluída?
        if (process.hasExited && !hasExited)
        {
            // Set before the call so later frames, where hasExited is still true on the process,
            // do not run OnRunTimeExit again.
            hasExited = true;
            OnRunTimeExit();
        }
    }

    /// <summary>
    /// Invocado quando a aplicação de verdade é concluída.
    /// </summary>
    void OnRunTimeExit()
    {
        // Verifica se o arquivo de comunicação foi atualizado pelo runtime.
        string result = string.Empty;
        // A missing or locked result file leaves result empty, which is then treated as a failure.
        try
        {
            result = XFile.ReadAllText(outputFilePath);
        }
        catch
        {
            /* Fail-safe */
        }

        // Algum problema irreversível do installer? Tentando enviar telemetria da falha para o Analytics.
        if (result == string.Empty || !result.Contains(CODE_TRUE))
        {
            // Any result other than one containing CODE_TRUE counts as a failure. This includes an
            // empty file, an unreadable file, or a file still holding the CODE_FALSE default.
            AnalyticsManager.OnEvent("Installer: Fail", "Fatal Crash");

            // Tenta ler arquivo de texto no caminho.
            if (currentExecutablePath != string.Empty)
            {
                // Nome do processo ser localizado (caso o caminho seja alterado...).
                string fileName = XPath.GetFileName(currentExecutablePath);
                // logPath is the "_Data" folder next to the executable. For C:\App\Setup.exe it
                // becomes C:\App\Setup_Data.
                if (fileName.EndsWith(".exe"))
                {
                    // Converte para o padrão de localização do log da aplicação.
                    string logPath = XPath.GetDirectory(currentExecutablePath) + @"\" + fileName.Remove(".exe") + @"_Data";

                    // Tenta fazer leitura do arquivo de log com arquivo compartilhado sendo gravado.
                    string text = string.Empty;
                    // Stays null unless the copied log was read as non-empty text and then re-read
                    // as bytes. Null means no crash report is sent.
                    byte[] buffer = null;
                    try
                    {
                        // Limpa arquivo temporário para fazer cópia de segurança.
                        if (XFile.Exists(logPath + @"\output_log_thread.txt"))
                            XFile.Delete(logPath + @"\output_log_thread.txt");

                        // Faz cópia de segurança para arquivo fora de uso.
                        XFile.Copy(logPath + @"\output_log.txt", logPath + @"\output_log_thread.txt", true);

                        // Tenta ler cópia de segurança como um arquivo de texto.
                        text = XFile.ReadAllText(logPath + @"\output_log_thread.txt");
                    }
                    catch
                    {
                        // N/A
                    }

                    // Não deve ser um arquivo de leitura bloqueada e nem inválido em byte[].
                    if (text != string.Empty)
                    {
                        try
                        {
                            // Reads the copy, not output_log.txt, because the original may still
                            // be open for writing.
                            buffer = XFile.ReadAllBytes(logPath + @"\output_log_thread.txt");
                        }
                        catch
                        {
                            /* N/A */
                        }
                    }

                    // Como não é uma leitura bloqueada ou inválido em formato como texto e byte[].
                    if (buffer == null)
                    {
                        AnalyticsManager.OnEvent("Installer: Fail", "Cannot get crash log file");
                        Application.Quit();
                    }
                    else
                    {
                        // Quit is deferred to the callback so the crash report can finish sending
                        // before the application closes.
                        AnalyticsManager.OnCrash(buffer, true, () => {
                            Application.Quit();
                        });
                    }
                }
                else
                {
                    Application.Quit();
                }
            }
            else
            {
                Application.Quit();
            }
        }
        else
        {
            // Success path, so it quits at once with no analytics event.
            Application.Quit();
        }
    }
}
