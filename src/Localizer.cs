/*
 * Supplies the plugin's user-facing text in ten languages from a French and English pair given by
 * the caller. Callers pass both texts to Translate or Format. Lang picks an index into the
 * parallel Codes and Names arrays, taken from the profile's saved choice or else the system UI
 * culture. Indices 0 and 1 return the caller's English or French directly, so those two languages
 * need no table. For indices 2 to 9 the English text is the key into a dictionary that Build and
 * Fill create on the first such request, and a missing key or empty slot falls back to English.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TeldaRen
{
    // Translated strings for the whole plugin: overlay, announcements, settings.
    internal static class Localizer
    {
        /// <summary>
        /// Two-letter language codes whose position is the language number used throughout. 0 is
        /// English and 1 is French, which Translate answers from its arguments. Numbers 2 to 9 map
        /// to slots 0 to 7 of each translation array in Fill. Adding a language means appending a
        /// code here, a name to Names at the same position, and one more trailing string to every
        /// Add call. An array left shorter simply falls back to English for that language.
        /// </summary>
        public static readonly string[] Codes = {
            "en", "fr", "es", "de", "pt", "it", "ru", "zh", "ja", "ko"
        };

        /// <summary>
        /// Display names parallel to Codes, each written in its own language. Names[i] must
        /// describe Codes[i], because both share the index stored as the profile's language.
        /// </summary>
        public static readonly string[] Names = {
            "English", "Français", "Español", "Deutsch", "Português",
            "Italiano", "Русский", "中文", "日本語", "한국어"
        };

        /// <summary>
        /// Maps English text to its translations for languages 2 to 9, stored in slot order
        /// "language minus 2". It stays null until Translate first needs it for a language other
        /// than English or French, so those two never build the table. Keys use the default
        /// ordinal, case-sensitive comparison, so "Progress" and "PROGRESS" are separate entries.
        /// </summary>
        private static Dictionary<string, string[]> map;

        /// <summary>
        /// Current language number, recomputed on every read rather than cached, so a change to the
        /// profile takes effect on the next call. A saved value from 0 to 9 wins. Anything else,
        /// such as a negative value, falls through to the system UI culture.
        /// </summary>
        public static int Lang
        {
            get
            {
                int i = Game.CurrentProfile.Lang;
                // Example: a saved 3 returns 3 (German) at once. A saved 10 or -1 is out of range
                // and goes on to the culture check.
                if (i >= 0 && i < Codes.Length) return i;
                // TwoLetterISOLanguageName yields codes such as "de" for de-DE or "zh" for zh-CN,
                // matched exactly against Codes. A Dutch culture gives "nl", which is not listed,
                // so IndexOf returns -1 and the next line picks 0, English.
                int c = Array.IndexOf(Codes, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
                return c >= 0 ? c : 0;
            }
        }

        /// <summary>
        /// Code of the language Lang selects at this moment. It is always one of the ten entries in
        /// Codes, because Lang never returns an index outside that array.
        /// </summary>
        public static string Code { get { return Codes[Lang]; } }

        /// <summary>
        /// Returns the text to show for the current language. The English string doubles as the
        /// lookup key, so it must match the first argument of an Add call character for character,
        /// including punctuation and dashes. Example: with Lang 3 and english "Retry", slot 3 - 2 =
        /// 1 of the entry gives "Erneut versuchen". With Lang 1 the french argument comes back and
        /// the table is never touched.
        /// </summary>
        public static string Translate(string french, string english)
        {
            // Lang is read once, so the checks and the slot index below all use the same value
            // even if the profile changes during the call.
            int l = Lang;
            if (l == 0) return english;
            if (l == 1) return french;
            // The table is built lazily on first use. It holds only languages 2 to 9, which is why
            // the two early returns come before this line.
            if (map == null) Build();
            string[] tr;
            // Three guards come before indexing: the key must exist, the array must reach slot l -
            // 2, and that slot must hold text. If an entry has fewer strings it simply lacks the
            // later languages. Failing any guard returns the English string instead of throwing.
            if (map.TryGetValue(english, out tr) && l - 2 < tr.Length
                && !string.IsNullOrEmpty(tr[l - 2])) return tr[l - 2];
            return english;
        }

        /// <summary>
        /// Translates first, then fills {0}, {1} and so on from args. The placeholders therefore
        /// live in the translated template and may appear there in any order. Each translation must
        /// use only indices that args supplies, because string.Format throws FormatException when a
        /// placeholder index has no matching argument.
        /// </summary>
        public static string Format(string french, string english, params object[] args)
        {
            return string.Format(Translate(french, english), args);
        }

        /// <summary>
        /// Registers one entry by indexer assignment. A second Add with the same English key
        /// therefore replaces the first silently, where Dictionary.Add would throw. The params
        /// array is stored as given, and its position i serves language i + 2.
        /// </summary>
        static void Add(string en, params string[] tr)
        {
            map[en] = tr;
        }

        /// <summary>
        /// Creates the dictionary before Fill runs, because Add writes straight into map and would
        /// hit a null reference otherwise.
        /// </summary>
        static void Build()
        {
            map = new Dictionary<string, string[]>();
            Fill();
        }

        /// <summary>
        /// Every entry below follows one layout: the English key, then Spanish, German, Portuguese,
        /// Italian, Russian, Chinese, Japanese and Korean, matching Codes 2 to 9. French never
        /// appears here; it comes from the caller's first argument to Translate.
        /// </summary>
        static void Fill()
        {
            // ---- CORE UI ----
            Add("Image too large (30 MB max).", "Imagen demasiado grande (máx. 30 MB).", "Bild zu groß (max. 30 MB).", "Imagem grande demais (máx. 30 MB).", "Immagine troppo grande (max 30 MB).", "Изображение слишком большое (макс. 30 МБ).", "图片过大（最大 30 MB）。", "画像が大きすぎます（最大 30 MB）。", "이미지가 너무 큽니다(최대 30MB).");
            // Each Add line stands on its own. The order between entries does not matter, except
            // that a repeated key keeps only the later translations.
            Add("Can't read this image. Pick a JPEG or PNG.", "No se puede leer esta imagen. Elige un JPEG o PNG.", "Bild kann nicht gelesen werden. Wähle ein JPEG oder PNG.", "Não foi possível ler a imagem. Escolha um JPEG ou PNG.", "Impossibile leggere l'immagine. Scegli un JPEG o PNG.", "Не удаётся прочитать изображение. Выберите JPEG или PNG.", "无法读取此图片，请选择 JPEG 或 PNG。", "この画像を読み込めません。JPEG か PNG を選んでください。", "이미지를 읽을 수 없습니다. JPEG 또는 PNG를 선택하세요.");
            // Status messages like these are plain Translate keys with no placeholders. Adding a
            // value to one would turn its key into a template and change every caller that passes
            // it.
            Add("Image rejected by the server.", "Imagen rechazada por el servidor.", "Bild vom Server abgelehnt.", "Imagem recusada pelo servidor.", "Immagine rifiutata dal server.", "Сервер отклонил изображение.", "服务器拒绝了此图片。", "サーバーに画像が拒否されました。", "서버에서 이미지를 거부했습니다.");
            Add("Account suspended.", "Cuenta suspendida.", "Konto gesperrt.", "Conta suspensa.", "Account sospeso.", "Аккаунт заблокирован.", "账号已被停用。", "アカウントは停止されています。", "계정이 정지되었습니다.");
            Add("Couldn't upload the photo.", "No se pudo subir la foto.", "Foto konnte nicht hochgeladen werden.", "Não foi possível enviar a foto.", "Impossibile caricare la foto.", "Не удалось загрузить фото.", "照片上传失败。", "写真をアップロードできませんでした。", "사진을 업로드할 수 없습니다.");
            // Uppercase banner texts are stored as their own uppercase keys. Lookup is
            // case-sensitive, so a caller passing "Target cleared" would find no match and show
            // English.
            Add("TARGET CLEARED", "OBJETIVO CUMPLIDO", "ZIEL ERREICHT", "OBJETIVO CONCLUÍDO", "OBIETTIVO COMPLETATO", "ЦЕЛЬ ВЫПОЛНЕНА", "目标达成", "目標達成", "목표 달성");
            Add("ACHIEVEMENT UNLOCKED", "LOGRO DESBLOQUEADO", "ERFOLG FREIGESCHALTET", "CONQUISTA DESBLOQUEADA", "OBIETTIVO SBLOCCATO", "ДОСТИЖЕНИЕ ОТКРЫТО", "成就已解锁", "実績解除", "업적 달성");

            // ---- ACHIEVEMENT NAMES / DESCRIPTIONS ----
            Add("First Steps", "Primeros pasos", "Erste Schritte", "Primeiros passos", "Primi passi", "Первые шаги", "初出茅庐", "はじめの一歩", "첫걸음");
            // Achievement titles and their descriptions are separate keys, each looked up on its
            // own. A title can therefore be translated while its description falls back to
            // English, or the reverse.
            Add("Complete your first session", "Completa tu primera sesión", "Schließe deine erste Session ab", "Conclua sua primeira sessão", "Completa la tua prima sessione", "Завершите первую сессию", "完成第一次剪辑会话", "最初のセッションを完了する", "첫 세션을 완료하세요");
            // "Warm Up" here and "Warm-Up" further down differ only by a hyphen. They are distinct
            // keys with identical translations, and removing either sends callers that use that
            // spelling back to English.
            Add("Warm Up", "Calentamiento", "Aufwärmen", "Aquecimento", "Riscaldamento", "Разминка", "热身", "ウォームアップ", "워밍업");
            Add("Edit for 1 hour in total", "Edita 1 hora en total", "Schneide insgesamt 1 Stunde", "Edite 1 hora no total", "Monta per 1 ora in totale", "Монтируйте в сумме 1 час", "累计剪辑 1 小时", "合計 1 時間編集する", "총 1시간 편집하세요");
            Add("Getting Serious", "Va en serio", "Jetzt wird's ernst", "Ficando sério", "Si fa sul serio", "Всё серьёзно", "认真起来", "本気モード", "본격적으로");
            Add("Edit for 10 hours in total", "Edita 10 horas en total", "Schneide insgesamt 10 Stunden", "Edite 10 horas no total", "Monta per 10 ore in totale", "Монтируйте в сумме 10 часов", "累计剪辑 10 小时", "合計 10 時間編集する", "총 10시간 편집하세요");
            Add("Dedicated", "Dedicado", "Engagiert", "Dedicado", "Dedicato", "Преданный", "全情投入", "献身的", "열정");
            Add("Edit for 50 hours in total", "Edita 50 horas en total", "Schneide insgesamt 50 Stunden", "Edite 50 horas no total", "Monta per 50 ore in totale", "Монтируйте в сумме 50 часов", "累计剪辑 50 小时", "合計 50 時間編集する", "총 50시간 편집하세요");
            Add("Centurion", "Centurión", "Zenturio", "Centurião", "Centurione", "Центурион", "百夫长", "センチュリオン", "백인대장");
            Add("Edit for 100 hours in total", "Edita 100 horas en total", "Schneide insgesamt 100 Stunden", "Edite 100 horas no total", "Monta per 100 ore in totale", "Монтируйте в сумме 100 часов", "累计剪辑 100 小时", "合計 100 時間編集する", "총 100시간 편집하세요");
            // Translations need not be literal, because lookup only requires the English key to
            // match. The Japanese and Korean slots here render the title as a plain number of
            // hours.
            Add("Quarter Thousand", "Doscientas cincuenta", "Viertel-Tausend", "Duzentas e cinquenta", "Duecentocinquanta", "Четверть тысячи", "二百五十", "250時間", "250시간");
            Add("Work 250 hours total", "Trabaja 250 horas en total", "Arbeite insgesamt 250 Stunden", "Trabalhe 250 horas no total", "Lavora 250 ore in totale", "Отработайте в сумме 250 часов", "累计工作 250 小时", "合計 250 時間作業する", "총 250시간 작업하세요");
            Add("Thousand Hours", "Mil horas", "Tausend Stunden", "Mil horas", "Mille ore", "Тысяча часов", "千小时", "1000時間", "천 시간");
            // Numbers inside keys are literal text, not formatted at runtime. Each translation
            // writes them with its own separator, and the "1,000" in the key must match the
            // caller's string exactly.
            Add("Work 1,000 hours total", "Trabaja 1000 horas en total", "Arbeite insgesamt 1.000 Stunden", "Trabalhe 1.000 horas no total", "Lavora 1.000 ore in totale", "Отработайте в сумме 1000 часов", "累计工作 1000 小时", "合計 1,000 時間作業する", "총 1,000시간 작업하세요");
            Add("In The Zone", "En la zona", "Im Flow", "Na zona", "Nella zona", "В потоке", "心流状态", "ゾーン突入", "몰입");
            Add("Stay focused 1 hour in a single session", "Mantén la concentración 1 hora en una sola sesión", "Bleib 1 Stunde in einer Session konzentriert", "Fique focado 1 hora em uma única sessão", "Resta concentrato 1 ora in una sola sessione", "Сохраняйте фокус 1 час за одну сессию", "单次会话专注 1 小时", "1 回のセッションで 1 時間集中する", "한 세션에서 1시간 집중하세요");
            Add("Marathon", "Maratón", "Marathon", "Maratona", "Maratona", "Марафон", "马拉松", "マラソン", "마라톤");
            Add("Edit 3 hours in a single session", "Edita 3 horas en una sola sesión", "Schneide 3 Stunden in einer Session", "Edite 3 horas em uma única sessão", "Monta 3 ore in una sola sessione", "Монтируйте 3 часа за одну сессию", "单次会话剪辑 3 小时", "1 回のセッションで 3 時間編集する", "한 세션에서 3시간 편집하세요");
            Add("Night Owl", "Búho nocturno", "Nachteule", "Coruja noturna", "Nottambulo", "Сова", "夜猫子", "夜ふかし", "올빼미");
            Add("Edit 10 minutes between midnight and 5 AM", "Edita 10 minutos entre medianoche y las 5", "Schneide 10 Minuten zwischen Mitternacht und 5 Uhr", "Edite 10 minutos entre meia-noite e 5h", "Monta 10 minuti tra mezzanotte e le 5", "Монтируйте 10 минут с полуночи до 5 утра", "在午夜到凌晨 5 点之间剪辑 10 分钟", "深夜 0 時〜5 時に 10 分編集する", "자정~오전 5시 사이에 10분 편집하세요");
            Add("Early Bird", "Madrugador", "Frühaufsteher", "Madrugador", "Mattiniero", "Жаворонок", "早起鸟", "早起き", "얼리버드");
            Add("Edit 10 minutes between 5 and 8 AM", "Edita 10 minutos entre las 5 y las 8", "Schneide 10 Minuten zwischen 5 und 8 Uhr", "Edite 10 minutos entre 5h e 8h", "Monta 10 minuti tra le 5 e le 8", "Монтируйте 10 минут с 5 до 8 утра", "在早上 5 点到 8 点之间剪辑 10 分钟", "朝 5 時〜8 時に 10 分編集する", "오전 5~8시 사이에 10분 편집하세요");
            Add("Weekend Warrior", "Guerrero de fin de semana", "Wochenendkrieger", "Guerreiro de fim de semana", "Guerriero del weekend", "Воин выходного дня", "周末战士", "週末戦士", "주말 전사");
            Add("Edit on a Saturday and the Sunday after", "Edita un sábado y el domingo siguiente", "Schneide an einem Samstag und dem Sonntag danach", "Edite num sábado e no domingo seguinte", "Monta un sabato e la domenica dopo", "Монтируйте в субботу и следующее воскресенье", "在周六和随后的周日都剪辑", "土曜日と翌日の日曜日に編集する", "토요일과 다음 일요일에 편집하세요");
            Add("On Fire", "En racha", "Heiß gelaufen", "Pegando fogo", "In fiamme", "В ударе", "火力全开", "絶好調", "불타는 중");
            Add("Reach a 3-day streak", "Logra una racha de 3 días", "Erreiche eine 3-Tage-Serie", "Alcance uma sequência de 3 dias", "Raggiungi una serie di 3 giorni", "Серия из 3 дней", "连续 3 天", "3 日連続を達成", "3일 연속 달성");
            Add("Unstoppable", "Imparable", "Unaufhaltsam", "Imparável", "Inarrestabile", "Неудержимый", "势不可挡", "止まらない", "멈출 수 없어");
            Add("Reach a 7-day streak", "Logra una racha de 7 días", "Erreiche eine 7-Tage-Serie", "Alcance uma sequência de 7 dias", "Raggiungi una serie di 7 giorni", "Серия из 7 дней", "连续 7 天", "7 日連続を達成", "7일 연속 달성");
            Add("Habit Formed", "Hábito creado", "Gewohnheit", "Hábito formado", "Abitudine", "Привычка", "养成习惯", "習慣化", "습관 완성");
            Add("Reach a 30-day streak", "Logra una racha de 30 días", "Erreiche eine 30-Tage-Serie", "Alcance uma sequência de 30 dias", "Raggiungi una serie di 30 giorni", "Серия из 30 дней", "连续 30 天", "30 日連続を達成", "30일 연속 달성");
            Add("Ship It", "¡Publícalo!", "Raus damit", "Manda ver", "Pubblicalo", "Готово к выпуску", "交付", "完成！", "출시");
            Add("Finish your first render", "Termina tu primer render", "Schließe deinen ersten Render ab", "Conclua sua primeira renderização", "Completa il tuo primo render", "Завершите первый рендер", "完成第一次渲染", "最初のレンダリングを完了する", "첫 렌더링을 완료하세요");
            Add("Content Machine", "Máquina de contenido", "Content-Maschine", "Máquina de conteúdo", "Macchina da contenuti", "Контент-машина", "内容机器", "量産マシーン", "콘텐츠 머신");
            Add("Finish 10 renders", "Termina 10 renders", "Schließe 10 Renders ab", "Conclua 10 renderizações", "Completa 10 render", "Завершите 10 рендеров", "完成 10 次渲染", "10 回レンダリングする", "렌더링 10회 완료");
            Add("Studio", "Estudio", "Studio", "Estúdio", "Studio", "Студия", "工作室", "スタジオ", "스튜디오");
            Add("Finish 100 renders", "Termina 100 renders", "Schließe 100 Renders ab", "Conclua 100 renderizações", "Completa 100 render", "Завершите 100 рендеров", "完成 100 次渲染", "100 回レンダリングする", "렌더링 100회 완료");
            Add("Cutter", "Cortador", "Schneider", "Cortador", "Tagliatore", "Резчик", "剪刀手", "カッター", "커터");
            Add("Make 100 edits (new clips or cuts)", "Haz 100 ediciones (clips o cortes)", "Mach 100 Schnitte (neue Clips oder Cuts)", "Faça 100 edições (clipes ou cortes)", "Fai 100 modifiche (clip o tagli)", "Сделайте 100 правок (клипы или разрезы)", "完成 100 次剪辑（新片段或切割）", "100 回編集する（新規クリップかカット）", "편집 100회(새 클립 또는 컷)");
            Add("Butcher", "Carnicero", "Metzger", "Açougueiro", "Macellaio", "Мясник", "屠夫", "ブッチャー", "도살자");
            Add("Make 1,000 edits", "Haz 1000 ediciones", "Mach 1.000 Schnitte", "Faça 1.000 edições", "Fai 1.000 modifiche", "Сделайте 1000 правок", "完成 1000 次剪辑", "1,000 回編集する", "편집 1,000회");
            Add("Ten Thousand Cuts", "Diez mil cortes", "Zehntausend Schnitte", "Dez mil cortes", "Diecimila tagli", "Десять тысяч разрезов", "万剪", "一万カット", "만 번의 컷");
            Add("Make 10,000 edits", "Haz 10 000 ediciones", "Mach 10.000 Schnitte", "Faça 10.000 edições", "Fai 10.000 modifiche", "Сделайте 10 000 правок", "完成 10000 次剪辑", "10,000 回編集する", "편집 10,000회");
            Add("FX Fiend", "Adicto a los FX", "FX-Junkie", "Viciado em FX", "Drogato di FX", "Фанат эффектов", "特效狂人", "FX マニア", "FX 중독자");
            Add("Add 50 effects", "Añade 50 efectos", "Füge 50 Effekte hinzu", "Adicione 50 efeitos", "Aggiungi 50 effetti", "Добавьте 50 эффектов", "添加 50 个特效", "エフェクトを 50 個追加", "효과 50개 추가");
            Add("FX Wizard", "Mago de los FX", "FX-Zauberer", "Mago dos FX", "Mago degli FX", "Волшебник эффектов", "特效巫师", "FX の魔術師", "FX 마법사");
            Add("Add 500 effects", "Añade 500 efectos", "Füge 500 Effekte hinzu", "Adicione 500 efeitos", "Aggiungi 500 effetti", "Добавьте 500 эффектов", "添加 500 个特效", "エフェクトを 500 個追加", "효과 500개 추가");
            // Several slots here repeat the English word. That still counts as a translation,
            // because only a null or empty slot triggers the English fallback in Translate.
            Add("Keyframer", "Keyframer", "Keyframer", "Keyframer", "Keyframer", "Мастер ключей", "关键帧达人", "キーフレーマー", "키프레이머");
            Add("Add 100 Pan/Crop keyframes", "Añade 100 fotogramas clave de Pan/Crop", "Füge 100 Pan/Crop-Keyframes hinzu", "Adicione 100 keyframes de Pan/Crop", "Aggiungi 100 keyframe Pan/Crop", "Добавьте 100 ключевых кадров Pan/Crop", "添加 100 个 Pan/Crop 关键帧", "Pan/Crop キーフレームを 100 個追加", "Pan/Crop 키프레임 100개 추가");
            Add("Cartographer", "Cartógrafo", "Kartograf", "Cartógrafo", "Cartografo", "Картограф", "制图师", "地図職人", "지도 제작자");
            Add("Place 50 markers or regions", "Coloca 50 marcadores o regiones", "Setze 50 Marker oder Regionen", "Coloque 50 marcadores ou regiões", "Posiziona 50 marker o regioni", "Поставьте 50 маркеров или регионов", "放置 50 个标记或区域", "マーカーかリージョンを 50 個置く", "마커 또는 영역 50개 배치");
            Add("Ctrl+S Reflex", "Reflejo Ctrl+S", "Strg+S-Reflex", "Reflexo Ctrl+S", "Riflesso Ctrl+S", "Рефлекс Ctrl+S", "Ctrl+S 条件反射", "Ctrl+S の反射神経", "Ctrl+S 반사신경");
            Add("Save your project 100 times", "Guarda tu proyecto 100 veces", "Speichere dein Projekt 100 Mal", "Salve seu projeto 100 vezes", "Salva il progetto 100 volte", "Сохраните проект 100 раз", "保存项目 100 次", "プロジェクトを 100 回保存", "프로젝트 100회 저장");
            Add("Regular", "Habitual", "Stammgast", "Frequente", "Habitué", "Завсегдатай", "常客", "常連", "단골");
            Add("Complete 10 sessions", "Completa 10 sesiones", "Schließe 10 Sessions ab", "Conclua 10 sessões", "Completa 10 sessioni", "Завершите 10 сессий", "完成 10 次会话", "10 セッション完了", "세션 10회 완료");
            Add("Veteran", "Veterano", "Veteran", "Veterano", "Veterano", "Ветеран", "老兵", "ベテラン", "베테랑");
            Add("Complete 100 sessions", "Completa 100 sesiones", "Schließe 100 Sessions ab", "Conclua 100 sessões", "Completa 100 sessioni", "Завершите 100 сессий", "完成 100 次会话", "100 セッション完了", "세션 100회 완료");
            // Fixed level titles are separate keys from the "Level {0}" template further down. A
            // caller that builds the text with Format and the value 10 looks up the template, not
            // this entry.
            Add("Level 10", "Nivel 10", "Level 10", "Nível 10", "Livello 10", "Уровень 10", "10 级", "レベル 10", "레벨 10");
            Add("Reach level 10", "Alcanza el nivel 10", "Erreiche Level 10", "Alcance o nível 10", "Raggiungi il livello 10", "Достигните 10 уровня", "达到 10 级", "レベル 10 に到達", "레벨 10 달성");
            Add("Level 25", "Nivel 25", "Level 25", "Nível 25", "Livello 25", "Уровень 25", "25 级", "レベル 25", "레벨 25");
            Add("Reach level 25", "Alcanza el nivel 25", "Erreiche Level 25", "Alcance o nível 25", "Raggiungi il livello 25", "Достигните 25 уровня", "达到 25 级", "レベル 25 に到達", "레벨 25 달성");
            Add("Level 50", "Nivel 50", "Level 50", "Nível 50", "Livello 50", "Уровень 50", "50 级", "レベル 50", "레벨 50");
            Add("Reach level 50", "Alcanza el nivel 50", "Erreiche Level 50", "Alcance o nível 50", "Raggiungi il livello 50", "Достигните 50 уровня", "达到 50 级", "レベル 50 に到達", "레벨 50 달성");
            Add("Gold Rush", "Fiebre del oro", "Goldrausch", "Corrida do ouro", "Corsa all'oro", "Золотая лихорадка", "淘金热", "ゴールドラッシュ", "골드 러시");
            Add("Reach Gold rank", "Alcanza el rango Gold", "Erreiche den Rang Gold", "Alcance o rank Gold", "Raggiungi il grado Gold", "Достигните ранга Gold", "达到 Gold 段位", "Gold ランクに到達", "Gold 랭크 달성");
            Add("Shine Bright", "Brilla", "Strahle", "Brilhe", "Brilla", "Сияй", "闪耀", "輝け", "빛나라");
            Add("Reach Diamond rank", "Alcanza el rango Diamond", "Erreiche den Rang Diamond", "Alcance o rank Diamond", "Raggiungi il grado Diamond", "Достигните ранга Diamond", "达到 Diamond 段位", "Diamond ランクに到達", "Diamond 랭크 달성");
            Add("Weekly Champion", "Campeón semanal", "Wochen-Champion", "Campeão da semana", "Campione della settimana", "Чемпион недели", "每周冠军", "ウィークリー王者", "주간 챔피언");
            Add("Clear all 5 weekly targets", "Cumple los 5 objetivos semanales", "Schaffe alle 5 Wochenziele", "Conclua os 5 objetivos da semana", "Completa tutti e 5 gli obiettivi settimanali", "Выполните все 5 целей недели", "完成全部 5 个每周目标", "週間目標を 5 つすべて達成", "주간 목표 5개 모두 달성");
            Add("Completionist", "Completista", "Komplettierer", "Completista", "Completista", "Перфекционист", "全成就控", "コンプリート主義", "완벽주의자");
            Add("Unlock 25 achievements", "Desbloquea 25 logros", "Schalte 25 Erfolge frei", "Desbloqueie 25 conquistas", "Sblocca 25 obiettivi", "Откройте 25 достижений", "解锁 25 个成就", "実績を 25 個解除", "업적 25개 달성");
            Add("Warm-Up", "Calentamiento", "Aufwärmen", "Aquecimento", "Riscaldamento", "Разминка", "热身", "ウォームアップ", "워밍업");
            Add("Focus 1 hour in VEGAS", "Concéntrate 1 hora en VEGAS", "Konzentriere dich 1 Stunde in VEGAS", "Foque 1 hora no VEGAS", "Concentrati 1 ora in VEGAS", "Сфокусируйтесь 1 час в VEGAS", "在 VEGAS 中专注 1 小时", "VEGAS で 1 時間集中", "VEGAS에서 1시간 집중");
            Add("Deep Work", "Trabajo profundo", "Deep Work", "Trabalho profundo", "Lavoro profondo", "Глубокая работа", "深度工作", "ディープワーク", "딥 워크");
            Add("Focus 5 hours in VEGAS", "Concéntrate 5 horas en VEGAS", "Konzentriere dich 5 Stunden in VEGAS", "Foque 5 horas no VEGAS", "Concentrati 5 ore in VEGAS", "Сфокусируйтесь 5 часов в VEGAS", "在 VEGAS 中专注 5 小时", "VEGAS で 5 時間集中", "VEGAS에서 5시간 집중");
            Add("The Grind", "La rutina", "Der Grind", "O grind", "Il grind", "Гринд", "苦练", "グラインド", "그라인드");
            Add("Focus 10 hours in VEGAS", "Concéntrate 10 horas en VEGAS", "Konzentriere dich 10 Stunden in VEGAS", "Foque 10 horas no VEGAS", "Concentrati 10 ore in VEGAS", "Сфокусируйтесь 10 часов в VEGAS", "在 VEGAS 中专注 10 小时", "VEGAS で 10 時間集中", "VEGAS에서 10시간 집중");
            Add("Clip Machine", "Máquina de clips", "Clip-Maschine", "Máquina de clipes", "Macchina da clip", "Клип-машина", "片段机器", "クリップマシーン", "클립 머신");
            Add("Make 150 edits (new clips or cuts)", "Haz 150 ediciones (clips o cortes)", "Mach 150 Schnitte (neue Clips oder Cuts)", "Faça 150 edições (clipes ou cortes)", "Fai 150 modifiche (clip o tagli)", "Сделайте 150 правок (клипы или разрезы)", "完成 150 次剪辑（新片段或切割）", "150 回編集する（新規クリップかカット）", "편집 150회(새 클립 또는 컷)");
            Add("Chop Shop", "Taller de cortes", "Schnittwerkstatt", "Oficina de cortes", "Officina dei tagli", "Мастерская нарезки", "剪切工坊", "カット工房", "컷 공방");
            Add("Make 500 edits", "Haz 500 ediciones", "Mach 500 Schnitte", "Faça 500 edições", "Fai 500 modifiche", "Сделайте 500 правок", "完成 500 次剪辑", "500 回編集する", "편집 500회");
            // "Finish a render" and "Finish your first render" are separate keys. Each caller gets
            // only the entry whose English text it passes.
            Add("Finish a render", "Termina un render", "Schließe einen Render ab", "Conclua uma renderização", "Completa un render", "Завершите рендер", "完成一次渲染", "レンダリングを 1 回完了", "렌더링 1회 완료");
            Add("Triple Drop", "Triple estreno", "Dreifach-Release", "Lançamento triplo", "Tripla uscita", "Тройной релиз", "三连发", "トリプルドロップ", "트리플 드롭");
            Add("Finish 3 renders", "Termina 3 renders", "Schließe 3 Renders ab", "Conclua 3 renderizações", "Completa 3 render", "Завершите 3 рендера", "完成 3 次渲染", "3 回レンダリングする", "렌더링 3회 완료");
            Add("FX Lab", "Laboratorio FX", "FX-Labor", "Laboratório FX", "Laboratorio FX", "Лаборатория FX", "特效实验室", "FX ラボ", "FX 연구소");
            Add("Add 15 effects to clips", "Añade 15 efectos a los clips", "Füge Clips 15 Effekte hinzu", "Adicione 15 efeitos aos clipes", "Aggiungi 15 effetti alle clip", "Добавьте 15 эффектов к клипам", "为片段添加 15 个特效", "クリップにエフェクトを 15 個追加", "클립에 효과 15개 추가");
            Add("Keyframe Artist", "Artista de keyframes", "Keyframe-Künstler", "Artista de keyframes", "Artista dei keyframe", "Художник ключей", "关键帧艺术家", "キーフレーム職人", "키프레임 아티스트");
            Add("Add 30 Pan/Crop keyframes", "Añade 30 fotogramas clave de Pan/Crop", "Füge 30 Pan/Crop-Keyframes hinzu", "Adicione 30 keyframes de Pan/Crop", "Aggiungi 30 keyframe Pan/Crop", "Добавьте 30 ключевых кадров Pan/Crop", "添加 30 个 Pan/Crop 关键帧", "Pan/Crop キーフレームを 30 個追加", "Pan/Crop 키프레임 30개 추가");
            Add("Daily Grind", "Día a día", "Täglicher Grind", "Todo dia", "Ogni giorno", "Каждый день", "日日精进", "毎日コツコツ", "매일 꾸준히");
            Add("Edit on 5 different days", "Edita 5 días distintos", "Schneide an 5 verschiedenen Tagen", "Edite em 5 dias diferentes", "Monta in 5 giorni diversi", "Монтируйте 5 разных дней", "在 5 个不同的日子剪辑", "5 日間編集する", "서로 다른 5일 편집");
            Add("Night Shift", "Turno de noche", "Nachtschicht", "Turno da noite", "Turno di notte", "Ночная смена", "夜班", "夜勤", "야간 근무");
            Add("Edit 1 hour after 10 PM", "Edita 1 hora después de las 22", "Schneide 1 Stunde nach 22 Uhr", "Edite 1 hora depois das 22h", "Monta 1 ora dopo le 22", "Монтируйте 1 час после 22:00", "在晚上 10 点后剪辑 1 小时", "22 時以降に 1 時間編集", "밤 10시 이후 1시간 편집");
            Add("One session of 2 hours", "Una sesión de 2 horas", "Eine Session von 2 Stunden", "Uma sessão de 2 horas", "Una sessione di 2 ore", "Одна сессия на 2 часа", "单次会话 2 小时", "2 時間のセッション 1 回", "2시간 세션 1회");
            Add("Safe Player", "Precavido", "Auf Nummer sicher", "Jogando seguro", "Prudente", "Осторожный", "稳妥玩家", "慎重派", "신중파");
            Add("Save your project 20 times", "Guarda tu proyecto 20 veces", "Speichere dein Projekt 20 Mal", "Salve seu projeto 20 vezes", "Salva il progetto 20 volte", "Сохраните проект 20 раз", "保存项目 20 次", "プロジェクトを 20 回保存", "프로젝트 20회 저장");
            Add("Map Maker", "Creador de mapas", "Kartenmacher", "Criador de mapas", "Cartografo", "Составитель карт", "地图制作者", "マップメーカー", "맵 메이커");
            Add("Place 20 markers or regions", "Coloca 20 marcadores o regiones", "Setze 20 Marker oder Regionen", "Coloque 20 marcadores ou regiões", "Posiziona 20 marker o regioni", "Поставьте 20 маркеров или регионов", "放置 20 个标记或区域", "マーカーかリージョンを 20 個置く", "마커 또는 영역 20개 배치");
            Add("Fine Tuning", "Ajuste fino", "Feinschliff", "Ajuste fino", "Rifinitura", "Тонкая настройка", "精雕细琢", "微調整", "미세 조정");
            Add("Move or trim clips 300 times", "Mueve o recorta clips 300 veces", "Verschiebe oder trimme Clips 300 Mal", "Mova ou corte clipes 300 vezes", "Sposta o rifila clip 300 volte", "Переместите или подрежьте клипы 300 раз", "移动或修剪片段 300 次", "クリップを 300 回移動・トリム", "클립 이동/트림 300회");
            Add("Layer Cake", "Milhojas", "Schichttorte", "Bolo de camadas", "Millefoglie", "Слоёный пирог", "千层蛋糕", "ミルフィーユ", "레이어 케이크");
            Add("Create 10 tracks", "Crea 10 pistas", "Erstelle 10 Spuren", "Crie 10 faixas", "Crea 10 tracce", "Создайте 10 дорожек", "创建 10 条轨道", "トラックを 10 本作成", "트랙 10개 생성");
            // The key contains an en dash between 2 and 20. A caller that types a plain hyphen
            // would miss this entry and get English.
            Add("2–20 characters: letters, digits, space, _ . -", "2–20 caracteres: letras, cifras, espacio, _ . -", "2–20 Zeichen: Buchstaben, Ziffern, Leerzeichen, _ . -", "2–20 caracteres: letras, números, espaço, _ . -", "2–20 caratteri: lettere, cifre, spazio, _ . -", "2–20 символов: буквы, цифры, пробел, _ . -", "2–20 个字符：字母、数字、空格、_ . -", "2〜20 文字：文字、数字、スペース、_ . -", "2~20자: 문자, 숫자, 공백, _ . -");
            Add("STREAK", "RACHA", "SERIE", "SEQUÊNCIA", "SERIE", "СЕРИЯ", "连续", "連続", "연속");
            Add("PLAYER", "JUGADOR", "SPIELER", "JOGADOR", "GIOCATORE", "ИГРОК", "玩家", "プレイヤー", "플레이어");
            // A Format template: {0} is filled after translation. It must therefore go through
            // Format; Translate would return the braces unfilled.
            Add("Level {0}", "Nivel {0}", "Level {0}", "Nível {0}", "Livello {0}", "Уровень {0}", "等级 {0}", "レベル {0}", "레벨 {0}");
            // The {0} in this message is filled by Format, while the 5 minutes are fixed text in
            // every language. Changing that duration means editing all nine strings by hand.
            Add("The timer pauses after {0} s without mouse or keyboard in VEGAS (change it in ⚙). A session ends after 5 min away.",
              "El cronómetro se pausa tras {0} s sin ratón ni teclado en VEGAS (cámbialo en ⚙). Una sesión termina tras 5 min de ausencia.",
              "Der Timer pausiert nach {0} s ohne Maus oder Tastatur in VEGAS (änderbar unter ⚙). Eine Session endet nach 5 Min. Abwesenheit.",
              "O cronômetro pausa após {0} s sem mouse ou teclado no VEGAS (altere em ⚙). Uma sessão termina após 5 min ausente.",
              "Il timer si mette in pausa dopo {0} s senza mouse né tastiera in VEGAS (modificalo in ⚙). Una sessione termina dopo 5 min di assenza.",
              "Таймер встаёт на паузу через {0} с без мыши и клавиатуры в VEGAS (меняется в ⚙). Сессия заканчивается после 5 мин отсутствия.",
              "在 VEGAS 中 {0} 秒未使用鼠标或键盘时计时器暂停（可在 ⚙ 中更改）。离开 5 分钟后会话结束。",
              "VEGAS でマウスやキーボードを {0} 秒操作しないとタイマーが一時停止します（⚙ で変更可）。5 分離れるとセッション終了。",
              "VEGAS에서 {0}초 동안 마우스나 키보드를 쓰지 않으면 타이머가 일시정지됩니다(⚙에서 변경). 5분 자리를 비우면 세션이 끝납니다.");
            // Two placeholders. The Chinese, Japanese and Korean templates put {1} before {0},
            // which works because string.Format fills by index, not by position in the text.
            // Example: Format with args 120 and 7 gives "120 XP to level 7" in English and "레벨 7까지
            // 120 XP" in Korean.
            Add("{0} XP to level {1}", "{0} XP para el nivel {1}", "{0} XP bis Level {1}", "{0} XP para o nível {1}", "{0} XP al livello {1}", "{0} XP до уровня {1}", "距离 {1} 级还差 {0} XP", "レベル {1} まであと {0} XP", "레벨 {1}까지 {0} XP");
            Add("TODAY", "HOY", "HEUTE", "HOJE", "OGGI", "СЕГОДНЯ", "今天", "今日", "오늘");
            Add("TIME", "TIEMPO", "ZEIT", "TEMPO", "TEMPO", "ВРЕМЯ", "时间", "時間", "시간");
            // The label and colon differ per language, including full-width colons in Chinese and
            // Japanese. The value in {0} is inserted as whatever text args supplies, with no
            // per-language formatting here.
            Add("Total: {0}", "Total: {0}", "Gesamt: {0}", "Total: {0}", "Totale: {0}", "Всего: {0}", "总计：{0}", "合計：{0}", "총: {0}");
            Add("Longest session: {0}", "Sesión más larga: {0}", "Längste Session: {0}", "Sessão mais longa: {0}", "Sessione più lunga: {0}", "Самая длинная сессия: {0}", "最长会话：{0}", "最長セッション：{0}", "최장 세션: {0}");
            Add("Leaderboard", "Ranking", "Rangliste", "Ranking", "Classifica", "Рейтинг", "排行榜", "ランキング", "랭킹");
            Add("Achievements", "Logros", "Erfolge", "Conquistas", "Obiettivi", "Достижения", "成就", "実績", "업적");
            Add("Weekly", "Semanal", "Woche", "Semanal", "Settimana", "Неделя", "每周", "週間", "주간");

            // ---- LEADERBOARD ----
            Add("GLOBAL RANKINGS", "RANKING MUNDIAL", "WELTRANGLISTE", "RANKING MUNDIAL", "CLASSIFICA MONDIALE", "МИРОВОЙ РЕЙТИНГ", "全球排名", "世界ランキング", "글로벌 랭킹");
            // Leaderboard entries follow the same rule as the rest: the English sentence, full
            // stop included, is the key.
            Add("Pick a name and compete with other VEGAS editors.", "Elige un nombre y compite con otros editores de VEGAS.", "Wähle einen Namen und tritt gegen andere VEGAS-Cutter an.", "Escolha um nome e dispute com outros editores de VEGAS.", "Scegli un nome e sfida altri montatori VEGAS.", "Выберите имя и соревнуйтесь с другими монтажёрами VEGAS.", "选个名字，与其他 VEGAS 剪辑师一较高下。", "名前を決めて、ほかの VEGAS 編集者と競おう。", "이름을 정하고 다른 VEGAS 편집자들과 겨뤄보세요.");
            Add("Join the global leaderboard", "Únete al ranking mundial", "Tritt der Weltrangliste bei", "Entre no ranking mundial", "Entra nella classifica mondiale", "Вступите в мировой рейтинг", "加入全球排行榜", "世界ランキングに参加", "글로벌 랭킹 참가");
            Add("Choose a name", "Elegir un nombre", "Namen wählen", "Escolher um nome", "Scegli un nome", "Выбрать имя", "选择名字", "名前を決める", "이름 정하기");
            Add("Leaderboard unavailable right now. Check your connection.", "Ranking no disponible por ahora. Revisa tu conexión.", "Rangliste gerade nicht verfügbar. Prüfe deine Verbindung.", "Ranking indisponível no momento. Verifique sua conexão.", "Classifica non disponibile al momento. Controlla la connessione.", "Рейтинг сейчас недоступен. Проверьте подключение.", "排行榜暂不可用，请检查网络连接。", "ランキングは現在利用できません。接続を確認してください。", "지금은 랭킹을 볼 수 없습니다. 연결을 확인하세요.");
            Add("Loading…", "Cargando…", "Wird geladen…", "Carregando…", "Caricamento…", "Загрузка…", "加载中…", "読み込み中…", "불러오는 중…");
            Add("Retry", "Reintentar", "Erneut versuchen", "Tentar de novo", "Riprova", "Повторить", "重试", "再試行", "다시 시도");
            Add("No players yet: be the first!", "Aún no hay jugadores: ¡sé el primero!", "Noch keine Spieler: sei der Erste!", "Ainda sem jogadores: seja o primeiro!", "Ancora nessun giocatore: sii il primo!", "Игроков пока нет — будьте первым!", "还没有玩家：成为第一个吧！", "まだプレイヤーがいません。一番乗りしよう！", "아직 플레이어가 없습니다. 첫 번째가 되세요!");
            // "(you)" is a standalone fragment. Any spacing between it and a name comes from the
            // caller, not from this table.
            Add("(you)", "(tú)", "(du)", "(você)", "(tu)", "(вы)", "（你）", "（あなた）", "(나)");

            // ---- PROFILE / ACHIEVEMENTS / WEEKLY ----
            Add("Unlocked {0}", "Desbloqueado el {0}", "Freigeschaltet am {0}", "Desbloqueada em {0}", "Sbloccato il {0}", "Открыто {0}", "解锁于 {0}", "{0} に解除", "{0} 달성");
            Add("Progress", "Progreso", "Fortschritt", "Progresso", "Progresso", "Прогресс", "进度", "進捗", "진행도");
            Add("NEW TARGETS", "NUEVOS OBJETIVOS", "NEUE ZIELE", "NOVOS OBJETIVOS", "NUOVI OBIETTIVI", "НОВЫЕ ЦЕЛИ", "新目标", "新しい目標", "새 목표");
            // The reset time is fixed text in every translation; this class only displays it.
            // Moving the reset means editing all nine strings.
            Add("Reset on Monday 00:00 UTC", "Se renuevan el lunes a las 00:00 UTC", "Neu am Montag um 00:00 UTC", "Renovam na segunda às 00:00 UTC", "Si rinnovano lunedì alle 00:00 UTC", "Обновление в понедельник в 00:00 UTC", "每周一 00:00 UTC 重置", "毎週月曜 00:00 UTC にリセット", "매주 월요일 00:00 UTC 초기화");
            Add("WEEKLY TARGETS", "OBJETIVOS SEMANALES", "WOCHENZIELE", "OBJETIVOS DA SEMANA", "OBIETTIVI SETTIMANALI", "ЦЕЛИ НЕДЕЛИ", "每周目标", "週間目標", "주간 목표");
            // Example: Format with 3 and 5 gives "3/5 cleared" in English, while the Chinese
            // template puts its label before the count.
            Add("{0}/{1} cleared", "{0}/{1} cumplidos", "{0}/{1} geschafft", "{0}/{1} concluídos", "{0}/{1} completati", "{0}/{1} выполнено", "已完成 {0}/{1}", "{0}/{1} 達成", "{0}/{1} 달성");
            Add("CLEARED", "CUMPLIDO", "GESCHAFFT", "CONCLUÍDO", "COMPLETATO", "ВЫПОЛНЕНО", "已完成", "達成", "달성");
            Add("ACTIVE", "ACTIVO", "AKTIV", "ATIVO", "ATTIVO", "АКТИВНО", "进行中", "進行中", "진행 중");
            // Uppercase "PROGRESS" is a separate key from "Progress" above, because keys compare
            // case-sensitively. Both carry the same translations.
            Add("PROGRESS", "PROGRESO", "FORTSCHRITT", "PROGRESSO", "PROGRESSO", "ПРОГРЕСС", "进度", "進捗", "진행도");
            Add("REWARD", "RECOMPENSA", "BELOHNUNG", "RECOMPENSA", "RICOMPENSA", "НАГРАДА", "奖励", "報酬", "보상");
            Add("Auto-detecting progress", "Progreso detectado automáticamente", "Fortschritt wird automatisch erkannt", "Progresso detectado automaticamente", "Progresso rilevato automaticamente", "Прогресс определяется автоматически", "自动检测进度", "進捗は自動で検出", "진행도 자동 감지");
            Add("CURRENT", "ACTUAL", "AKTUELL", "ATUAL", "ATTUALE", "ТЕКУЩИЙ", "当前", "現在", "현재");
            Add("TOTAL EXPERIENCE", "EXPERIENCIA TOTAL", "GESAMTERFAHRUNG", "EXPERIÊNCIA TOTAL", "ESPERIENZA TOTALE", "ВСЕГО ОПЫТА", "总经验", "総経験値", "총 경험치");
            Add("Top rank reached", "Rango máximo alcanzado", "Höchster Rang erreicht", "Rank máximo alcançado", "Grado massimo raggiunto", "Достигнут высший ранг", "已达最高段位", "最高ランク到達", "최고 랭크 달성");
            // This is distinct from "{0} XP to level {1}". Whatever is passed as {1} is inserted
            // as is, so a rank name shown there is not translated by this call.
            Add("{0} XP to {1}", "{0} XP para {1}", "{0} XP bis {1}", "{0} XP para {1}", "{0} XP a {1}", "{0} XP до {1}", "距离 {1} 还差 {0} XP", "{1} まであと {0} XP", "{1}까지 {0} XP");

            // ---- PLAYER CARD ----
            Add("PLAYER CARD", "TARJETA DE JUGADOR", "SPIELERKARTE", "CARTÃO DO JOGADOR", "SCHEDA GIOCATORE", "КАРТОЧКА ИГРОКА", "玩家卡片", "プレイヤーカード", "플레이어 카드");
            Add("CURRENT RANK", "RANGO ACTUAL", "AKTUELLER RANG", "RANK ATUAL", "GRADO ATTUALE", "ТЕКУЩИЙ РАНГ", "当前段位", "現在のランク", "현재 랭크");
            // The unit after {0} is part of each template, so each language chooses its own unit
            // abbreviation and spacing.
            Add("Best: {0}d", "Récord: {0} d", "Rekord: {0} T", "Recorde: {0} d", "Record: {0} g", "Рекорд: {0} дн.", "最佳：{0} 天", "最高：{0} 日", "최고: {0}일");
            Add("Just now", "Ahora mismo", "Gerade eben", "Agora mesmo", "Proprio ora", "Только что", "刚刚", "たった今", "방금");
            // Relative-time templates come in three units. Choosing the unit and computing the
            // number for {0} both happen in the caller.
            Add("{0}m ago", "hace {0} min", "vor {0} Min.", "há {0} min", "{0} min fa", "{0} мин назад", "{0} 分钟前", "{0} 分前", "{0}분 전");
            Add("{0}h ago", "hace {0} h", "vor {0} Std.", "há {0} h", "{0} h fa", "{0} ч назад", "{0} 小时前", "{0} 時間前", "{0}시간 전");
            Add("{0}d ago", "hace {0} d", "vor {0} T.", "há {0} d", "{0} g fa", "{0} дн. назад", "{0} 天前", "{0} 日前", "{0}일 전");

            // ---- SETTINGS ----
            Add("Profile photo", "Foto de perfil", "Profilbild", "Foto de perfil", "Foto profilo", "Фото профиля", "头像", "プロフィール写真", "프로필 사진");
            Add("Images", "Imágenes", "Bilder", "Imagens", "Immagini", "Изображения", "图片", "画像", "이미지");
            // A long entry spread over several lines is still one Add call: the key, then the
            // eight translations in the usual order.
            Add("Pick the name shown on the global leaderboard. Only your name, photo and editing stats (XP, time, sessions, streak) are shared.",
              "Elige el nombre que se mostrará en el ranking mundial. Solo se comparten tu nombre, tu foto y tus estadísticas de edición (XP, tiempo, sesiones, racha).",
              "Wähle den Namen für die Weltrangliste. Geteilt werden nur dein Name, dein Foto und deine Schnittstatistiken (XP, Zeit, Sessions, Serie).",
              "Escolha o nome exibido no ranking mundial. Só seu nome, foto e estatísticas de edição (XP, tempo, sessões, sequência) são compartilhados.",
              "Scegli il nome mostrato nella classifica mondiale. Vengono condivisi solo nome, foto e statistiche di montaggio (XP, tempo, sessioni, serie).",
              "Выберите имя для мирового рейтинга. Публикуются только имя, фото и статистика монтажа (XP, время, сессии, серия).",
              "选择在全球排行榜上显示的名字。只会公开你的名字、头像和剪辑数据（XP、时间、会话、连续天数）。",
              "世界ランキングに表示する名前を決めてください。共有されるのは名前・写真・編集の統計（XP、時間、セッション、連続日数）だけです。",
              "글로벌 랭킹에 표시할 이름을 정하세요. 이름, 사진, 편집 통계(XP, 시간, 세션, 연속 기록)만 공개됩니다.");
            Add("Change photo", "Cambiar foto", "Foto ändern", "Trocar foto", "Cambia foto", "Сменить фото", "更换照片", "写真を変更", "사진 변경");
            Add("Add a photo", "Añadir una foto", "Foto hinzufügen", "Adicionar foto", "Aggiungi una foto", "Добавить фото", "添加照片", "写真を追加", "사진 추가");
            Add("Remove", "Quitar", "Entfernen", "Remover", "Rimuovi", "Удалить", "移除", "削除", "삭제");
            Add("Save", "Guardar", "Speichern", "Salvar", "Salva", "Сохранить", "保存", "保存", "저장");
            Add("Join leaderboard", "Unirme al ranking", "Rangliste beitreten", "Entrar no ranking", "Entra in classifica", "Вступить в рейтинг", "加入排行榜", "ランキングに参加", "랭킹 참가");
            Add("Leave leaderboard", "Salir del ranking", "Rangliste verlassen", "Sair do ranking", "Esci dalla classifica", "Покинуть рейтинг", "退出排行榜", "ランキングから退出", "랭킹 나가기");
            Add("Stay offline", "Seguir sin conexión", "Offline bleiben", "Ficar offline", "Resta offline", "Остаться офлайн", "保持离线", "オフラインのまま", "오프라인 유지");
            Add("Uploading photo…", "Subiendo foto…", "Foto wird hochgeladen…", "Enviando foto…", "Caricamento foto…", "Загрузка фото…", "正在上传照片…", "写真をアップロード中…", "사진 업로드 중…");
            Add("Uploaded when you join the leaderboard.", "Se subirá cuando te unas al ranking.", "Wird hochgeladen, sobald du der Rangliste beitrittst.", "Será enviada quando você entrar no ranking.", "Verrà caricata quando entri in classifica.", "Загрузится, когда вы вступите в рейтинг.", "加入排行榜后上传。", "ランキングに参加するとアップロードされます。", "랭킹에 참가하면 업로드됩니다.");
            Add("Public. Offensive images get removed.", "Pública. Las imágenes ofensivas se eliminan.", "Öffentlich. Anstößige Bilder werden entfernt.", "Pública. Imagens ofensivas são removidas.", "Pubblica. Le immagini offensive vengono rimosse.", "Публично. Оскорбительные изображения удаляются.", "公开可见，不当图片会被移除。", "公開されます。不適切な画像は削除されます。", "공개됩니다. 불쾌한 이미지는 삭제됩니다.");
            Add("YOUR PROFILE", "TU PERFIL", "DEIN PROFIL", "SEU PERFIL", "IL TUO PROFILO", "ВАШ ПРОФИЛЬ", "你的资料", "プロフィール", "내 프로필");

            // The text only labels an option. Lang itself reaches the system UI culture only when
            // the saved language number lies outside 0 to 9.
            Add("Auto (Windows)", "Auto (Windows)", "Auto (Windows)", "Auto (Windows)", "Auto (Windows)", "Авто (Windows)", "自动（Windows）", "自動（Windows）", "자동(Windows)");
            // Short common words like these are shared keys. Any other caller passing "Off",
            // "Normal" or "High" gets the same translations, because one key holds exactly one
            // translation set.
            Add("Off", "Desactivados", "Aus", "Desligados", "Disattivati", "Выкл.", "关闭", "オフ", "끄기");
            Add("Low", "Bajo", "Leise", "Baixo", "Basso", "Тихо", "低", "小", "작게");
            Add("Normal", "Normal", "Normal", "Normal", "Normale", "Обычно", "正常", "普通", "보통");
            Add("High", "Alto", "Laut", "Alto", "Alto", "Громко", "高", "大", "크게");
            Add("The timer and XP pause when you don't touch the mouse or keyboard in VEGAS for this long.",
              "El cronómetro y la XP se pausan si no tocas el ratón ni el teclado en VEGAS durante este tiempo.",
              "Timer und XP pausieren, wenn du Maus und Tastatur in VEGAS so lange nicht berührst.",
              "O cronômetro e a XP pausam quando você não toca no mouse nem no teclado no VEGAS por esse tempo.",
              "Timer e XP vanno in pausa se non tocchi mouse né tastiera in VEGAS per questo tempo.",
              "Таймер и XP встают на паузу, если вы не трогаете мышь и клавиатуру в VEGAS в течение этого времени.",
              "在 VEGAS 中这段时间不碰鼠标和键盘，计时器和 XP 会暂停。",
              "VEGAS でこの時間マウスもキーボードも操作しないと、タイマーと XP が一時停止します。",
              "VEGAS에서 이 시간 동안 마우스와 키보드를 건드리지 않으면 타이머와 XP가 일시정지됩니다.");
            // Uppercase section headings are their own keys, separate from any mixed-case text
            // elsewhere.
            Add("SETTINGS", "AJUSTES", "EINSTELLUNGEN", "AJUSTES", "IMPOSTAZIONI", "НАСТРОЙКИ", "设置", "設定", "설정");
            Add("LANGUAGE", "IDIOMA", "SPRACHE", "IDIOMA", "LINGUA", "ЯЗЫК", "语言", "言語", "언어");
            Add("THEME", "TEMA", "DESIGN", "TEMA", "TEMA", "ТЕМА", "主题", "テーマ", "테마");
            Add("SOUNDS", "SONIDOS", "SOUNDS", "SONS", "SUONI", "ЗВУКИ", "音效", "サウンド", "소리");
            Add("AUTO PAUSE", "PAUSA AUTOMÁTICA", "AUTO-PAUSE", "PAUSA AUTOMÁTICA", "PAUSA AUTOMATICA", "АВТОПАУЗА", "自动暂停", "自動一時停止", "자동 일시정지");
            Add("Edit my profile", "Editar mi perfil", "Profil bearbeiten", "Editar meu perfil", "Modifica profilo", "Изменить профиль", "编辑资料", "プロフィールを編集", "프로필 편집");
            // Build calls Fill only when map is null, and nothing resets map, so these entries are
            // registered once per process. Fill is the only place text can be added.
            Add("PAUSED", "PAUSA", "PAUSE", "PAUSA", "PAUSA", "ПАУЗА", "暂停", "一時停止", "일시정지");
        }
    }
}
