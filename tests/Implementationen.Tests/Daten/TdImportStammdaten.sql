-- Stammdaten für den TD-Artikelimport (T8): Mandant, Transferordner, FTP-Server, Lieferant,
-- Geschäftsbereich, Saison, Mehrwertsteuer, Standardfarbe, Handelsmarke, Preislage und der
-- FEDAS-Referenzgrößengang 1.20 (Größen 39 bis 43). @transfer, @port: vom Aufrufer gesetzt.
INSERT INTO mans (mans_mandant, mans_ilnummer, mans_waer) VALUES (1, '4000000000001', 'EUR');
INSERT INTO opti VALUES (1, 5002, @transfer), (1, 516, '1');
INSERT INTO edem (edem_mandant, edem_edem, edem_format, edem_server, edem_port, edem_benutzer, edem_passwort, edem_verzeichnis)
     VALUES (1, 3, 'TDIMPORT', '127.0.0.1', @port, 'edi', 'geheim', 'tdimport');
INSERT INTO lief (lief_mandant, lief_key_lief, lief_ilnummer) VALUES (1, 12, '4012345000009');
INSERT INTO lein (lein_mandant, lein_key_lief, lein_key_vert, lein_eans_nach_x_monaten_loeschen) VALUES (1, 0, 0, 6);
INSERT INTO gebe VALUES (1, 1, 'Schuhe');
INSERT INTO sais VALUES (1, 251, 'HW 2025', 2, '2025-08-01', '2026-01-31', 0),
                        (1, 261, 'FS 2026', 1, '2026-02-01', '2026-07-31', 0);
INSERT INTO mwkz VALUES (1, 1), (2, 2);
INSERT INTO mwst VALUES (1, 1, 19.00), (1, 2, 7.00);
INSERT INTO farb VALUES (1, '000', 'ohne Farbe', 1);
INSERT INTO trmk VALUES (1, 'ALP', 'Alpina');
INSERT INTO prla VALUES (1, 3, 50.00, 99.99), (1, 4, 100.00, 149.99);
INSERT INTO frgg VALUES ('1.20', '120', 1, 1, '39', '39'), ('1.20', '120', 1, 2, '40', '40'), ('1.20', '120', 1, 3, '41', '41'),
                        ('1.20', '120', 1, 4, '42', '42'), ('1.20', '120', 1, 5, '43', '43'),
                        ('4.20', '420', 4, 1, '40', '40'), ('4.20', '420', 4, 2, '41', '41');
