-- PostgreSQL schema of the company database the back end reads and writes (stand-in for the SQL Server
-- database RAVI and its `sistem` database, which lives here as schema sistem).
-- Load: psql -v ON_ERROR_STOP=1 -d ravi -f db/schema.sql   (idempotent; drops nothing)
-- Identifiers are unquoted, in the case the project writes them (PostgreSQL folds them to lower case).
--
-- Conventions the views rely on (whoever writes rows follows them):
--  te_fis_detay   sales from POS / mobile / okyanus. dr_tip 0 = sale line (7, 8 package lines too), 1 = cancelled
--                 line, 10 = fiş summary / payment row (net_tutar = amount). On a dr_tip 10 row pesin 0 = on account
--                 (veresiye), 2 = down payment (peşinat), other/NULL = paid; paid with bankano > 0 = card, else
--                 cash into kasano. gc_tip 0 = giriş (return / purchase: stock in, money out), else çıkış (sale).
--                 aktarim 1 = already transferred into the ledgers (tb_stok_fis, tb_hareket): left out of the
--                 cari/stok/kasa/banka views, kept in the POS reports. tipi 421 rows are ignored by the views.
--  tb_stok_fis(+_detay)  documents (761 Fatura, 764 İrsaliye, 770 Fatura çıkış, 773 Perakende fatura ...);
--                 gc_tip 0 giriş / 1 çıkış. Orders (tipi 421) are tb_stok_fis + tb_stok_fis_detay rows with
--                 tipi 421; they move neither stock nor balances. Shipped order lines go to tb_siparis_sevk.
--  tb_hareket     cash / bank / customer money movements (145 kasa tahsilat, 146 banka tahsilat, ...):
--                 gc_tip 0 = money into kasano/bankano (from carino: collection), 1 = money out (payment).
--  Stocks are found by barcode through tb_stok.barkodu.

SET client_min_messages = warning;
CREATE SCHEMA IF NOT EXISTS sistem;

-- ---------------------------------------------------------------- sistem
CREATE TABLE IF NOT EXISTS sistem.tb_kullanici (kullanicino int PRIMARY KEY, kodu varchar(50), sifre varchar(100),
  adi varchar(100), soyadi varchar(100));
CREATE TABLE IF NOT EXISTS sistem.tb_firma (firmano int PRIMARY KEY, kodu varchar(20), adi varchar(200));
CREATE TABLE IF NOT EXISTS sistem.tb_menu (mkey serial PRIMARY KEY, mno int, kullanicino int, firmano int, goster int DEFAULT 1);
CREATE TABLE IF NOT EXISTS sistem.tb_doviz (dovizno int PRIMARY KEY, doviz_kodu varchar(10), doviz_adi varchar(50));

-- ---------------------------------------------------------------- parameters, definitions
CREATE TABLE IF NOT EXISTS tb_parametre (guncel_doviz int, aktif_depo int, earsiv_var int, e_firma int, indirim_gir int,
  isim_gir int, yazilim int);
CREATE TABLE IF NOT EXISTS tb_param (kullanicino int PRIMARY KEY, saticino int, depono int, depono_i int, kasano int,
  bankano int, carino int, islem_kod varchar(50), pos_islem bigint, fiyat_yetki varchar(50), pos_yetki bigint, ozel int);
CREATE TABLE IF NOT EXISTS tb_sonref (tablo int PRIMARY KEY, refno int NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tb_sonbelge (tipi int, posno int, belge_seri varchar(20), belge_no varchar(30));
CREATE TABLE IF NOT EXISTS tb_tanim (refno int, reftip int, refkodu varchar(50), aciklama varchar(250), PRIMARY KEY (reftip, refno));
CREATE TABLE IF NOT EXISTS tb_pos (posno int PRIMARY KEY, pos_kodu varchar(30), pos_adi varchar(100), depono int, kasano int,
  bankano int, earsiv_seri varchar(20), efatura_seri varchar(20), baglanti varchar(500), arac_plaka varchar(20));
CREATE TABLE IF NOT EXISTS tb_satici (saticino int PRIMARY KEY, subeno int DEFAULT 0, satici_kodu varchar(30),
  satici_adi varchar(100), satici_soyadi varchar(100), yetki_kodu varchar(30), telefon_cep varchar(30), durum int DEFAULT 0);
CREATE TABLE IF NOT EXISTS tb_depo (depono int PRIMARY KEY, subeno int DEFAULT 0, depo_kodu varchar(30), depo_adi varchar(100),
  eksi_stokD int DEFAULT 0, raporla int DEFAULT 1);
CREATE TABLE IF NOT EXISTS tb_kasa (kasano int PRIMARY KEY, subeno int DEFAULT 0, kasa_kodu varchar(30), kasa_adi varchar(100),
  dovizno int, raporla int DEFAULT 1);
CREATE TABLE IF NOT EXISTS tb_banka (bankano int PRIMARY KEY, subeno int DEFAULT 0, banka_kodu varchar(30), banka_adi varchar(100),
  hesap_no varchar(50), iban varchar(50), dovizno int, raporla int DEFAULT 1);
CREATE TABLE IF NOT EXISTS tb_kisim (kisimno int PRIMARY KEY, kisim_kodu varchar(30), kisim_adi varchar(100), depono int);
CREATE TABLE IF NOT EXISTS te_adres_g (arefno serial PRIMARY KEY, tipi int, refno int, ust_refno int, kodu varchar(20), adi varchar(100));
CREATE TABLE IF NOT EXISTS te_kampanya (arefno serial PRIMARY KEY, kamp_kodu varchar(30), kamp_adi varchar(150), kamp_tip int,
  zaman_ilk timestamp, zaman_son timestamp, durum int DEFAULT 0, aciklama varchar(250));
CREATE TABLE IF NOT EXISTS te_kampanya_detay (arefno serial PRIMARY KEY, arefno_b int, stokno int, miktar numeric(18,4),
  fiyat numeric(18,4), isk_orn numeric(9,4));

-- ---------------------------------------------------------------- customers
CREATE TABLE IF NOT EXISTS tb_cari_grup (grup_koduC varchar(30) PRIMARY KEY, grup_adiC varchar(100));
-- Columns = the writable properties of ws_api.tb_cari (Dapper.Contrib inserts them all) + nothing else.
CREATE TABLE IF NOT EXISTS tb_cari (
  carino int PRIMARY KEY, subeno int DEFAULT 0, cari_kodu varchar(30), cari_unvani varchar(200), yetkili varchar(100),
  yetkili_tanim varchar(100), iptal int DEFAULT 0, durum int DEFAULT 0, kart_tip int DEFAULT 0, cari_tip int DEFAULT 0,
  tc_kimlikno varchar(20), ust_carino int, ref_carino int, alis_fiyatno int, satis_fiyatno int, flistno int, alis_odm int,
  satis_odm int, alis_isk numeric(9,4), satis_isk numeric(9,4), dovizno int, stopaj_oran numeric(9,4), puan_oran numeric(9,4),
  ihbarno int, teminat numeric(18,2), risk_tutar numeric(18,2), risk_kontrol int, adres_sirano int, grup_koduC varchar(30),
  ozel_koduC varchar(30), rapor_grupC varchar(30), ana_grupC varchar(30), tali_grupC varchar(30), alt_grupC varchar(30),
  bolge_kodu varchar(30), yetki_kodu varchar(30), aktif_satici int, rut_gunu varchar(30), ziyaret_gunu varchar(30),
  e_fatura int DEFAULT 0, e_irsaliye int DEFAULT 0, e_arsiv int DEFAULT 0, e_kurum int DEFAULT 0, fatura_unvan varchar(250),
  posta_kutu varchar(150), posta_kutu_irs varchar(150), senaryo_fat int DEFAULT 0, senaryo_irs int DEFAULT 0,
  web_sifre varchar(100), parcali_d int, acik_hesap int, taksit_adet int, gecikme_hes int, opsiyon_gun int,
  evlilik_tarih timestamp, cocuk_adet int, cinsiyet int, gorevno int, egitimno int, referansno int, abone_bayi int,
  bayi_adet int, bayi_fiyat numeric(18,4), kisi_adet int, aciklama varchar(500), calisma_yili int, aylik_gelir numeric(18,2),
  giris_tarih timestamp, cikis_tarih timestamp, is_gun varchar(30), is_saat varchar(30), mesai_gun varchar(30),
  mesai_saat varchar(30), mesai_gun_k varchar(30), mesai_saat_k varchar(30), giris_saat timestamp, cikis_saat timestamp,
  ekleyen int, ekleme_tarih timestamp DEFAULT now(), duzelten int, duzeltme_tarih timestamp, silen int, silme_tarih timestamp,
  epostaC varchar(150), vergi_no varchar(20), cari_fiyat int, vergi_daire varchar(100));
-- tablo 101 = customer addresses (refno = carino)
CREATE TABLE IF NOT EXISTS tb_adres (arefno serial PRIMARY KEY, refno int, tablo int DEFAULT 101, sirano int DEFAULT 1,
  tanim varchar(100), adres1 varchar(250), adres2 varchar(250), il varchar(50), ilno int, ilce varchar(50), ilceno int,
  telefon_is varchar(30), telefon_cep varchar(30), telefon_ev varchar(30));
CREATE TABLE IF NOT EXISTS tb_cari_satici (carino int, saticino int, oncelik int DEFAULT 0);
CREATE TABLE IF NOT EXISTS tb_cari_plaka (carino int, plaka varchar(20), sofor varchar(100), aciklama varchar(250));

-- ---------------------------------------------------------------- stocks
CREATE TABLE IF NOT EXISTS tb_stok_grup (grupno int PRIMARY KEY, grup_koduS varchar(30), grup_adiS varchar(100));
CREATE TABLE IF NOT EXISTS tb_birim (birimno int PRIMARY KEY, birim_kodu varchar(20), birim_adi varchar(50));
CREATE TABLE IF NOT EXISTS tb_fiyat (fiyatno int PRIMARY KEY, fiyat_kodu varchar(20), fiyat_adi varchar(50), fiyat_tip int,
  oncelik int, dovizno int);
CREATE TABLE IF NOT EXISTS tb_stok (stokno int PRIMARY KEY, stok_kodu varchar(50), stok_adi varchar(200), barkodu varchar(50),
  grupno int, aktif_kisim int, alis_kdv numeric(5,2), satis_kdv numeric(5,2), aktif_alis int, aktif_satis int, aktif_birim int,
  durum int DEFAULT 0, terminal int DEFAULT 1, hizli_menu int DEFAULT 0, ekleyen int, ekleme_tarih timestamp DEFAULT now(),
  duzelten int, duzeltme_tarih timestamp);
CREATE TABLE IF NOT EXISTS tb_stok_birim (stokno int, birimno int, katsayi numeric(18,6) DEFAULT 1, katsayi2 numeric(18,6) DEFAULT 1,
  PRIMARY KEY (stokno, birimno));
CREATE TABLE IF NOT EXISTS tb_stok_fiyat (stokno int, fiyatno int, fiyat numeric(18,4), dovizno int, isk_1 numeric(9,4),
  isk_2 numeric(9,4), isk_3 numeric(9,4), isk_4 numeric(9,4), isk_5 numeric(9,4), PRIMARY KEY (stokno, fiyatno));

-- ---------------------------------------------------------------- POS / mobile lines (ws_api.te_fis_detay: every property
-- is inserted by Dapper.Contrib; arefno and aktif_adres are extra)
CREATE TABLE IF NOT EXISTS te_fis_detay (
  arefno serial PRIMARY KEY, posno int, tipi int NOT NULL, fisno int, miktar numeric(18,4), tarih timestamp,
  aktarim int DEFAULT 0, entegre int DEFAULT 0, carino int DEFAULT 0, bankano int, subeno int DEFAULT 0, kasano int,
  depono int, xdepono int, saticino int, stokno int, barkodu varchar(50), seri_kodu int, seri_detay varchar(100),
  belge_tip int, belge_seri varchar(20), belge_no varchar(30), ettn_no varchar(50), vade_tarih timestamp,
  aciklama varchar(250), fis_not varchar(500), dr_tip int DEFAULT 0, ia_tip int, gc_tip int, miktar_b numeric(18,4),
  birimno int, katsayi numeric(18,6), katsayi2 numeric(18,6), fiyatno int, bfiyat numeric(18,4), btutar numeric(18,4),
  tutar numeric(18,4), kdv_tip int, kdv_orn numeric(9,4),
  isk_1 numeric(9,4), isk_2 numeric(9,4), isk_3 numeric(9,4), isk_4 numeric(9,4), isk_5 numeric(9,4),
  isk_g1 numeric(9,4), isk_g2 numeric(9,4), isk_g3 numeric(9,4), isk_g4 numeric(9,4), isk_g5 numeric(9,4),
  isk_tutar_1 numeric(18,4), isk_tutar_2 numeric(18,4), isk_tutar_3 numeric(18,4), isk_tutar_4 numeric(18,4),
  isk_tutar_5 numeric(18,4), isk_tutar_g1 numeric(18,4), isk_tutar_g2 numeric(18,4), isk_tutar_g3 numeric(18,4),
  isk_tutar_g4 numeric(18,4), isk_tutar_g5 numeric(18,4), isk_tutar numeric(18,4), isk_tutar_g numeric(18,4),
  ara_tutar numeric(18,4), kdv_tutar numeric(18,4), net_tutar numeric(18,4), net_fiyat numeric(18,4), dovizno int,
  dkur numeric(18,6), dfiyat numeric(18,4), alinan numeric(18,4), ekleyen bigint, ekleme_tarih timestamp, silen int,
  silme_tarih timestamp, pesin int, kayit int, yz_tip int, sip_yaz int, ipt_yaz int, masano bigint,
  otv_orn numeric(9,4), otv_tutar numeric(18,4), stp_orn numeric(9,4), stp_tutar numeric(18,4), sgk_orn numeric(9,4),
  sgk_tutar numeric(18,4), bor_orn numeric(9,4), bor_tutar numeric(18,4), tev_orn numeric(9,4), tev_tutar numeric(18,4),
  sip_fisno int, sip_sirano int, sip_miktar numeric(18,4), bag_tipi bigint, bag_fisno int, isk_tip int,
  satir_not varchar(500), kamp_tip int, kamp_arefno int, aktif_adres int);
CREATE INDEX IF NOT EXISTS ix_te_fis_detay_fis ON te_fis_detay (tipi, fisno);
-- courier orders: islem = state; sip_adres = the delivery address as JSON (a ws_api.Models.tb_adres)
CREATE TABLE IF NOT EXISTS te_arayan (arefno serial PRIMARY KEY, tipi int, fisno int, saticino int, carino int,
  telefon varchar(30), islem int DEFAULT 0, sip_adres text, tarih timestamp, ekleme_tarih timestamp DEFAULT now());
CREATE TABLE IF NOT EXISTS te_islem (arefno serial PRIMARY KEY, posno int, tarih timestamp, islem int, istipi int, isrefno int,
  isdetay int, onay int, ekleyen int, ekleme_tarih timestamp, smarketno int);

-- ---------------------------------------------------------------- documents (kernel) and orders (tipi 421)
CREATE TABLE IF NOT EXISTS tb_stok_fis (tipi int, subeno int DEFAULT 0, fisno int, carino int, tarih timestamp,
  vade_tarih timestamp, belge_tip int, belge_seri varchar(20), belge_no varchar(30), ettn_no varchar(50),
  arac_plaka varchar(20), aciklama varchar(500), depono int, saticino int, kasano int, bankano int, posno int, dovizno int,
  dkur numeric(18,6), gc_tip int DEFAULT 1, ara_tutar numeric(18,4), isk_tutar numeric(18,4), kdv_tutar numeric(18,4),
  net_tutar numeric(18,4), durum int DEFAULT 0, ekleyen int, ekleme_tarih timestamp DEFAULT now(), duzelten int,
  duzeltme_tarih timestamp, PRIMARY KEY (tipi, subeno, fisno));
CREATE TABLE IF NOT EXISTS tb_stok_fis_detay (tipi int, subeno int DEFAULT 0, fisno int, sirano int, stokno int,
  barkodu varchar(50), aciklama varchar(250), depono int, miktar numeric(18,4), birimno int, katsayi numeric(18,6),
  bfiyat numeric(18,4), btutar numeric(18,4), isk_1 numeric(9,4), isk_2 numeric(9,4), isk_3 numeric(9,4),
  isk_4 numeric(9,4), isk_5 numeric(9,4), isk_tutar numeric(18,4), tutar numeric(18,4), kdv_orn numeric(9,4),
  kdv_tutar numeric(18,4), net_fiyat numeric(18,4), net_tutar numeric(18,4), dovizno int, dkur numeric(18,6),
  ekleme_tarih timestamp DEFAULT now(), PRIMARY KEY (tipi, subeno, fisno, sirano));
CREATE TABLE IF NOT EXISTS tb_aciklama (tipi int, fisno int, sirano int, aciklama varchar(500));
CREATE TABLE IF NOT EXISTS tb_arsiv (tipi int, fisno int, ettn_no varchar(50), belge_seri varchar(20), belge_no varchar(30),
  senaryo int, durum int DEFAULT 0, tarih timestamp, aciklama varchar(500));
CREATE TABLE IF NOT EXISTS tb_siparis_sevk (arefno serial PRIMARY KEY, tipi int DEFAULT 421, fisno int, sirano int,
  stokno int, barkodu varchar(50), miktar numeric(18,4), depono int, posno int, saticino int, ekleyen int, tarih timestamp,
  ekleme_tarih timestamp DEFAULT now());

-- ---------------------------------------------------------------- cash / bank / customer money movements
CREATE TABLE IF NOT EXISTS tb_hareket (arefno serial PRIMARY KEY, tipi int, subeno int DEFAULT 0, fisno int,
  tarih timestamp, vade_tarih timestamp, carino int, kasano int, bankano int, saticino int, gc_tip int DEFAULT 0,
  tutar numeric(18,4) NOT NULL DEFAULT 0, belge_no varchar(30), aciklama varchar(250), ekleyen int,
  ekleme_tarih timestamp DEFAULT now());

-- ================================================================ views
CREATE OR REPLACE FUNCTION fn_fis_adi(t int) RETURNS varchar LANGUAGE sql IMMUTABLE AS $$
  SELECT (CASE t WHEN 421 THEN 'SİPARİŞ' WHEN 761 THEN 'FATURA' WHEN 764 THEN 'İRSALİYE' WHEN 770 THEN 'ÇIKIŞ FATURASI'
    WHEN 773 THEN 'PERAKENDE FATURA' WHEN 145 THEN 'KASA TAHSİLAT' WHEN 146 THEN 'BANKA TAHSİLAT'
    ELSE 'FİŞ ' || t END)::varchar $$;

-- te_fis_detay rows (not orders, not cancelled) with the payment flags of the conventions above
CREATE OR REPLACE VIEW ve_fis_hareket AS
SELECT x.*, x.dr_tip = 10 AND coalesce(x.pesin, 1) <> 0 AS odendi, x.dr_tip = 10 AND x.pesin = 0 AS veresiye,
  x.dr_tip = 10 AND x.pesin = 2 AS pesinat, coalesce(x.bankano, 0) > 0 AS kart
FROM (SELECT f.arefno, f.posno, f.tipi, f.fisno, coalesce(f.subeno, 0) subeno, date_trunc('day', f.tarih) tarih,
    coalesce(f.ekleme_tarih, f.tarih) ekleme_tarih, f.vade_tarih, coalesce(f.belge_tip, 0) belge_tip, f.belge_no,
    coalesce(f.dr_tip, 0) dr_tip, f.carino, f.ekleyen, f.saticino, f.kasano, f.bankano, f.pesin, coalesce(f.aktarim, 0) aktarim, f.fis_not,
    coalesce(f.net_tutar, 0) t, coalesce(f.isk_tutar, 0) + coalesce(f.isk_tutar_g, 0) isk, f.alinan,
    coalesce(f.gc_tip, 1) = 0 AS iade
  FROM te_fis_detay f WHERE f.tipi <> 421 AND coalesce(f.dr_tip, 0) <> 1) x;

-- customer movements: one row per te_fis_detay fiş, per document (not 421/764), per tb_hareket row
CREATE OR REPLACE VIEW vr_cari_ekstre_hizli AS
SELECT o.carino, max(o.subeno) subeno, o.tipi, o.fisno, min(o.tarih) tarih, max(o.vade_tarih) vade_tarih,
  max(o.belge_no) belge_no, max(o.fis_not) aciklama, min(o.ekleme_tarih) ekleme_tarih,
  sum(CASE WHEN o.dr_tip <> 10 AND NOT o.iade OR o.odendi AND o.iade THEN o.t ELSE 0 END) borc,
  sum(CASE WHEN o.dr_tip <> 10 AND o.iade OR o.odendi AND NOT o.iade THEN o.t ELSE 0 END) alacak
FROM ve_fis_hareket o WHERE o.carino > 0 AND o.aktarim <> 1 GROUP BY o.carino, o.tipi, o.fisno
UNION ALL
SELECT s.carino, s.subeno, s.tipi, s.fisno, s.tarih, s.vade_tarih, s.belge_no, s.aciklama, coalesce(s.ekleme_tarih, s.tarih),
  CASE WHEN s.gc_tip = 0 THEN 0 ELSE coalesce(s.net_tutar, 0) END, CASE WHEN s.gc_tip = 0 THEN coalesce(s.net_tutar, 0) ELSE 0 END
FROM tb_stok_fis s WHERE s.carino > 0 AND s.tipi NOT IN (421, 764)
UNION ALL
SELECT h.carino, h.subeno, h.tipi, h.fisno, h.tarih, h.vade_tarih, h.belge_no, h.aciklama, coalesce(h.ekleme_tarih, h.tarih),
  CASE WHEN h.gc_tip = 1 THEN h.tutar ELSE 0 END, CASE WHEN h.gc_tip = 1 THEN 0 ELSE h.tutar END
FROM tb_hareket h WHERE h.carino > 0;

CREATE OR REPLACE VIEW vr_cari_ekstre_detay AS
SELECT h.carino, h.subeno, h.tipi, h.fisno, fn_fis_adi(h.tipi) fis_aciklama, h.tarih, h.vade_tarih, h.belge_no, h.aciklama,
  h.ekleme_tarih, h.borc, h.alacak,
  sum(h.borc - h.alacak) OVER (PARTITION BY h.carino ORDER BY h.ekleme_tarih, h.tarih, h.tipi, h.fisno ROWS UNBOUNDED PRECEDING) bakiye,
  c.cari_kodu, c.cari_unvani
FROM vr_cari_ekstre_hizli h LEFT JOIN tb_cari c ON c.carino = h.carino;

-- the customer statement table the statement service hands out, numbered
CREATE OR REPLACE VIEW tb_cekstre AS
SELECT (row_number() OVER (ORDER BY d.carino, d.ekleme_tarih, d.tipi, d.fisno))::int arefno, d.* FROM vr_cari_ekstre_detay d;

CREATE OR REPLACE VIEW vw_cari_t AS
SELECT carino, sum(borc) borc, sum(alacak) alacak, sum(borc - alacak) bakiye, sum(borc - alacak) pbakiye
FROM vr_cari_ekstre_hizli GROUP BY carino;

-- customers with their address (adres_sirano, else the first), salesman, group and balance (d_* = same, in TL)
CREATE OR REPLACE VIEW vw_cari AS
SELECT c.*, a.tanim adres_tanim, a.adres1, a.adres2, a.il, a.ilno, a.ilce, a.ilceno, a.telefon_is, a.telefon_cep, a.telefon_ev,
  s.satici_kodu, s.satici_adi, s.satici_soyadi, g.grup_adiC,
  coalesce(t.borc, 0) borc, coalesce(t.alacak, 0) alacak, coalesce(t.bakiye, 0) bakiye,
  (CASE WHEN t.bakiye > 0 THEN 'Borç' WHEN t.bakiye < 0 THEN 'Alck' ELSE '' END)::varchar(10) bakiye_tip,
  coalesce(t.borc, 0) d_borc, coalesce(t.alacak, 0) d_alacak, coalesce(t.bakiye, 0) d_bakiye
FROM tb_cari c
LEFT JOIN LATERAL (SELECT * FROM tb_adres a WHERE a.tablo = 101 AND a.refno = c.carino
  ORDER BY (a.sirano = c.adres_sirano) DESC NULLS LAST, a.sirano LIMIT 1) a ON true
LEFT JOIN tb_satici s ON s.saticino = c.aktif_satici
LEFT JOIN tb_cari_grup g ON g.grup_koduC = c.grup_koduC
LEFT JOIN vw_cari_t t ON t.carino = c.carino;

-- stock movements: te_fis_detay sale lines (not transferred) + document lines (not orders); kmiktar = signed quantity
CREATE OR REPLACE VIEW vr_stok_ekstre_detay AS
SELECT b.tipi, b.fisno, b.sirano, b.subeno, b.depono, b.carino, b.stokno, coalesce(b.barkodu, s.barkodu) barkodu,
  coalesce(b.aciklama, s.stok_adi) aciklama, b.tarih, b.belge_no, b.ekleme_tarih, fn_fis_adi(b.tipi) fis_aciklama,
  b.gc_tip, b.miktar, CASE WHEN b.gc_tip = 0 THEN b.miktar ELSE 0 END gmiktar, CASE WHEN b.gc_tip = 0 THEN 0 ELSE b.miktar END cmiktar,
  CASE WHEN b.gc_tip = 0 THEN b.miktar ELSE -b.miktar END kmiktar, b.bfiyat, b.net_fiyat, b.isk_1, b.isk_2, b.isk_3, b.isk_4,
  b.isk_5, b.tutar, b.kdv_orn, b.kdv_tutar, b.net_tutar, s.stok_kodu, s.stok_adi, s.durum durumS, u.birim_kodu, u.birim_adi
FROM (SELECT f.tipi, f.fisno, (row_number() OVER (PARTITION BY f.tipi, f.fisno ORDER BY f.arefno))::int sirano,
    coalesce(f.subeno, 0) subeno, f.depono, f.carino, f.stokno, f.barkodu, f.aciklama, date_trunc('day', f.tarih) tarih,
    f.belge_no, coalesce(f.ekleme_tarih, f.tarih) ekleme_tarih, f.birimno, coalesce(f.gc_tip, 1) gc_tip,
    coalesce(f.miktar, 0) miktar, f.bfiyat, f.net_fiyat, f.isk_1, f.isk_2, f.isk_3, f.isk_4, f.isk_5,
    coalesce(f.tutar, 0) tutar, f.kdv_orn, f.kdv_tutar, coalesce(f.net_tutar, 0) net_tutar
  FROM te_fis_detay f WHERE f.tipi <> 421 AND coalesce(f.dr_tip, 0) NOT IN (1, 10) AND coalesce(f.aktarim, 0) <> 1 AND f.stokno > 0
  UNION ALL
  SELECT d.tipi, d.fisno, d.sirano, d.subeno, coalesce(d.depono, h.depono), h.carino, d.stokno, d.barkodu, d.aciklama,
    h.tarih, h.belge_no, coalesce(d.ekleme_tarih, h.ekleme_tarih, h.tarih), d.birimno, coalesce(h.gc_tip, 1),
    coalesce(d.miktar, 0), d.bfiyat, d.net_fiyat, d.isk_1, d.isk_2, d.isk_3, d.isk_4, d.isk_5, coalesce(d.tutar, 0),
    d.kdv_orn, d.kdv_tutar, coalesce(d.net_tutar, 0)
  FROM tb_stok_fis_detay d JOIN tb_stok_fis h ON h.tipi = d.tipi AND h.subeno = d.subeno AND h.fisno = d.fisno
  WHERE d.tipi <> 421) b
LEFT JOIN tb_stok s ON s.stokno = b.stokno
LEFT JOIN tb_birim u ON u.birimno = coalesce(b.birimno, s.aktif_birim);

-- per depot and stock: quantities in/out/left, amounts before VAT (_tut) and with VAT (net_), ktutar = left x purchase price
CREATE OR REPLACE VIEW vw_stok_dt AS
SELECT q.*, round(q.kmiktar * coalesce((SELECT f.fiyat FROM tb_stok_fiyat f WHERE f.stokno = q.stokno AND f.fiyatno = s.aktif_alis), 0), 2) ktutar
FROM (SELECT e.depono, e.stokno, max(e.stok_kodu) stok_kodu, max(e.stok_adi) stok_adi, max(d.depo_kodu) depo_kodu,
    max(d.depo_adi) depo_adi, sum(e.gmiktar) gmiktar, sum(e.cmiktar) cmiktar, sum(e.kmiktar) kmiktar,
    sum(CASE WHEN e.gc_tip = 0 THEN e.tutar ELSE 0 END) giren_tut, sum(CASE WHEN e.gc_tip = 0 THEN 0 ELSE e.tutar END) cikan_tut,
    sum(CASE WHEN e.gc_tip = 0 THEN e.net_tutar ELSE 0 END) net_giris, sum(CASE WHEN e.gc_tip = 0 THEN 0 ELSE e.net_tutar END) net_cikis
  FROM vr_stok_ekstre_detay e LEFT JOIN tb_depo d ON d.depono = e.depono GROUP BY e.depono, e.stokno) q
LEFT JOIN tb_stok s ON s.stokno = q.stokno;

CREATE OR REPLACE VIEW vw_stok AS
SELECT s.*, coalesce(g.grup_koduS, '') grup_koduS, coalesce(g.grup_adiS, '') grup_adiS, k.kisim_adi, b.birimno, b.birim_kodu,
  b.birim_adi, coalesce(sb.katsayi, 1) katsayi, coalesce(sb.katsayi2, 1) katsayi2, fa.fiyat alis_fiyat, fs.fiyat satis_fiyat,
  coalesce(q.kmiktar, 0) kmiktar
FROM tb_stok s
LEFT JOIN (SELECT stokno, sum(kmiktar) kmiktar FROM vr_stok_ekstre_detay GROUP BY stokno) q ON q.stokno = s.stokno
LEFT JOIN tb_stok_grup g ON g.grupno = s.grupno
LEFT JOIN tb_kisim k ON k.kisimno = s.aktif_kisim
LEFT JOIN tb_birim b ON b.birimno = s.aktif_birim
LEFT JOIN tb_stok_birim sb ON sb.stokno = s.stokno AND sb.birimno = s.aktif_birim
LEFT JOIN tb_stok_fiyat fa ON fa.stokno = s.stokno AND fa.fiyatno = s.aktif_alis
LEFT JOIN tb_stok_fiyat fs ON fs.stokno = s.stokno AND fs.fiyatno = s.aktif_satis;

-- cash box movements: paid cash te_fis_detay payment rows (not transferred) + tb_hareket rows with kasano
CREATE OR REPLACE VIEW vr_kasa_ekstre_hizli AS
SELECT o.kasano, o.subeno, o.tipi, o.fisno, o.tarih, o.carino, o.saticino, o.belge_no, o.fis_not aciklama, o.ekleme_tarih,
  CASE WHEN o.iade THEN 0 ELSE o.t END borc, CASE WHEN o.iade THEN o.t ELSE 0 END alacak
FROM ve_fis_hareket o WHERE o.odendi AND NOT o.kart AND o.kasano > 0 AND o.aktarim <> 1
UNION ALL
SELECT h.kasano, h.subeno, h.tipi, h.fisno, h.tarih, h.carino, h.saticino, h.belge_no, h.aciklama, coalesce(h.ekleme_tarih, h.tarih),
  CASE WHEN h.gc_tip = 1 THEN 0 ELSE h.tutar END, CASE WHEN h.gc_tip = 1 THEN h.tutar ELSE 0 END
FROM tb_hareket h WHERE h.kasano > 0;

CREATE OR REPLACE VIEW vr_kasa_ekstre_detay AS
SELECT h.*, fn_fis_adi(h.tipi) fis_aciklama, k.kasa_kodu, k.kasa_adi, c.cari_kodu, c.cari_unvani, s.satici_adi, s.satici_soyadi,
  sum(h.borc - h.alacak) OVER (PARTITION BY h.kasano ORDER BY h.ekleme_tarih, h.tarih ROWS UNBOUNDED PRECEDING) bakiye
FROM vr_kasa_ekstre_hizli h LEFT JOIN tb_kasa k ON k.kasano = h.kasano LEFT JOIN tb_cari c ON c.carino = h.carino
LEFT JOIN tb_satici s ON s.saticino = h.saticino;

CREATE OR REPLACE VIEW vw_kasa AS
SELECT k.*, coalesce(t.borc, 0) borc, coalesce(t.alacak, 0) alacak, coalesce(t.borc - t.alacak, 0) bakiye
FROM tb_kasa k LEFT JOIN (SELECT kasano, sum(borc) borc, sum(alacak) alacak FROM vr_kasa_ekstre_hizli GROUP BY kasano) t
  ON t.kasano = k.kasano;

-- bank movements: paid card te_fis_detay payment rows (not transferred) + tb_hareket rows with bankano
CREATE OR REPLACE VIEW vr_banka_ekstre_hizli AS
SELECT o.bankano, o.subeno, o.tipi, o.fisno, o.tarih, o.carino, o.saticino, o.belge_no, o.fis_not aciklama, o.ekleme_tarih,
  CASE WHEN o.iade THEN 0 ELSE o.t END borc, CASE WHEN o.iade THEN o.t ELSE 0 END alacak
FROM ve_fis_hareket o WHERE o.odendi AND o.kart AND o.aktarim <> 1
UNION ALL
SELECT h.bankano, h.subeno, h.tipi, h.fisno, h.tarih, h.carino, h.saticino, h.belge_no, h.aciklama, coalesce(h.ekleme_tarih, h.tarih),
  CASE WHEN h.gc_tip = 1 THEN 0 ELSE h.tutar END, CASE WHEN h.gc_tip = 1 THEN h.tutar ELSE 0 END
FROM tb_hareket h WHERE h.bankano > 0;

CREATE OR REPLACE VIEW vr_banka_ekstre_detay AS
SELECT h.*, fn_fis_adi(h.tipi) fis_aciklama, b.banka_kodu, b.banka_adi, c.cari_kodu, c.cari_unvani, s.satici_adi, s.satici_soyadi,
  sum(h.borc - h.alacak) OVER (PARTITION BY h.bankano ORDER BY h.ekleme_tarih, h.tarih ROWS UNBOUNDED PRECEDING) bakiye
FROM vr_banka_ekstre_hizli h LEFT JOIN tb_banka b ON b.bankano = h.bankano LEFT JOIN tb_cari c ON c.carino = h.carino
LEFT JOIN tb_satici s ON s.saticino = h.saticino;

-- collections / payments a salesman made with a customer (tb_hareket rows with saticino and carino)
CREATE OR REPLACE VIEW vr_satici_tahsilat AS
SELECT h.tipi, h.fisno, h.subeno, date_trunc('day', h.tarih) tarih, fn_fis_adi(h.tipi) fis_aciklama, h.carino, c.cari_kodu,
  c.cari_unvani, h.saticino, s.satici_kodu, s.satici_adi, s.satici_soyadi, h.kasano, k.kasa_adi, h.bankano, b.banka_adi,
  h.belge_no, h.aciklama, CASE WHEN h.gc_tip = 1 THEN 0 ELSE h.tutar END borc, CASE WHEN h.gc_tip = 1 THEN h.tutar ELSE 0 END alacak,
  coalesce(h.ekleme_tarih, h.tarih) ekleme_tarih
FROM tb_hareket h LEFT JOIN tb_cari c ON c.carino = h.carino LEFT JOIN tb_satici s ON s.saticino = h.saticino
LEFT JOIN tb_kasa k ON k.kasano = h.kasano LEFT JOIN tb_banka b ON b.bankano = h.bankano
WHERE h.saticino > 0 AND h.carino > 0;

-- POS sale lines of te_fis_detay with names, cost (maliyet = miktar x purchase price) and payment kind of the fiş
CREATE OR REPLACE VIEW ve_fis_satir AS
SELECT f.arefno, f.posno, f.tipi, f.fisno, date_trunc('day', f.tarih) tarih, f.ekleme_tarih, coalesce(f.belge_tip, 0) belge_tip,
  f.belge_no, coalesce(f.dr_tip, 0) dr_tip, coalesce(f.aktarim, 0) aktarim, f.depono, f.carino, f.stokno, f.saticino, coalesce(f.barkodu, s.barkodu) barkodu,
  coalesce(f.aciklama, s.stok_adi) aciklama, coalesce(f.miktar, 0) miktar, f.bfiyat, coalesce(f.btutar, 0) btutar, f.kdv_orn,
  coalesce(f.kdv_tutar, 0) kdv_tutar, coalesce(f.isk_tutar, 0) isk_tutar, coalesce(f.isk_tutar_g, 0) isk_tutar_g,
  coalesce(f.ara_tutar, 0) ara_tutar, coalesce(f.tutar, 0) tutar, coalesce(f.net_tutar, 0) net_tutar, fn_fis_adi(f.tipi) fis_aciklama,
  u.kodu kullanici, concat_ws(' ', u.adi, u.soyadi)::varchar(200) kullanici_adi, sa.satici_kodu, sa.satici_adi, sa.satici_soyadi,
  d.depo_kodu, d.depo_adi, coalesce(c.cari_kodu, '') cari_kodu, coalesce(c.cari_unvani, '') cari_unvani, s.stok_kodu, s.stok_adi,
  coalesce(g.grup_koduS, '') grup_koduS, coalesce(g.grup_adiS, '') grup_adiS, fa.fiyat alis_fiyat,
  round(coalesce(f.miktar, 0) * coalesce(fa.fiyat, 0), 2) maliyet,
  (SELECT string_agg(DISTINCT CASE WHEN p.pesin = 0 THEN 'AÇIK HESAP' WHEN p.bankano > 0 THEN 'KREDİ KARTI' ELSE 'NAKİT' END, ',')
   FROM te_fis_detay p WHERE p.tipi = f.tipi AND p.fisno = f.fisno AND p.dr_tip = 10)::varchar(100) odeme_islem
FROM te_fis_detay f
LEFT JOIN tb_stok s ON s.stokno = f.stokno LEFT JOIN tb_stok_grup g ON g.grupno = s.grupno
LEFT JOIN tb_stok_fiyat fa ON fa.stokno = s.stokno AND fa.fiyatno = s.aktif_alis
LEFT JOIN sistem.tb_kullanici u ON u.kullanicino = f.ekleyen LEFT JOIN tb_satici sa ON sa.saticino = f.saticino
LEFT JOIN tb_depo d ON d.depono = f.depono LEFT JOIN tb_cari c ON c.carino = f.carino
WHERE f.tipi <> 421 AND coalesce(f.dr_tip, 0) <> 10;

CREATE OR REPLACE VIEW ve_ravipos AS SELECT * FROM ve_fis_satir WHERE dr_tip <> 1;
CREATE OR REPLACE VIEW ve_ravipos_iptal AS SELECT * FROM ve_fis_satir WHERE dr_tip = 1;

-- POS lines against what was transferred (aktarim = 1): r_ = recorded at the POS, plain = transferred
CREATE OR REPLACE VIEW ve_fisdetay_aktar AS
SELECT v.posno, p.pos_kodu, p.pos_adi, v.depono, v.depo_kodu, v.depo_adi, v.stokno, v.barkodu, v.stok_kodu, v.stok_adi, v.bfiyat,
  v.tipi, v.fisno, v.tarih, v.belge_tip, v.dr_tip, v.miktar r_miktar, v.net_tutar r_net_tutar,
  CASE WHEN v.aktarim = 1 THEN v.miktar ELSE 0 END miktar, CASE WHEN v.aktarim = 1 THEN v.net_tutar ELSE 0 END net_tutar
FROM ve_ravipos v LEFT JOIN tb_pos p ON p.posno = v.posno;

-- turnover (sale lines) and cash / card takings (payment rows) per te_fis_detay row
CREATE OR REPLACE VIEW ve_ciro_kart_nakit AS
SELECT o.posno, o.tipi, o.fisno, o.tarih, o.belge_tip, o.dr_tip, o.carino, coalesce(c.cari_kodu, '') cari_kodu,
  coalesce(c.cari_unvani, '') cari_unvani, c.grup_koduC, g.grup_adiC, u.kodu kullanici,
  concat_ws(' ', u.adi, u.soyadi)::varchar(200) kullanici_adi, k.kasano, k.kasa_kodu, k.kasa_adi, b.bankano, b.banka_kodu, b.banka_adi,
  CASE WHEN o.dr_tip = 10 THEN 0 WHEN o.iade THEN -o.t ELSE o.t END ciro,
  CASE WHEN o.odendi AND NOT o.kart AND NOT o.iade THEN o.t ELSE 0 END nakit,
  CASE WHEN o.odendi AND NOT o.kart AND o.iade THEN o.t ELSE 0 END nakit_iade,
  CASE WHEN o.odendi AND o.kart AND NOT o.iade THEN o.t ELSE 0 END kkart,
  CASE WHEN o.odendi AND o.kart AND o.iade THEN o.t ELSE 0 END kkart_iade
FROM ve_fis_hareket o
LEFT JOIN tb_cari c ON c.carino = o.carino LEFT JOIN tb_cari_grup g ON g.grup_koduC = c.grup_koduC
LEFT JOIN sistem.tb_kullanici u ON u.kullanicino = o.ekleyen
LEFT JOIN tb_kasa k ON o.odendi AND NOT o.kart AND k.kasano = o.kasano
LEFT JOIN tb_banka b ON o.odendi AND o.kart AND b.bankano = o.bankano;

-- cashier hand-over: te_fis_detay payment rows + tb_hareket rows (collections, other cash in / out)
CREATE OR REPLACE VIEW ve_kasa_teslim AS
SELECT o.posno, o.tipi, o.fisno, o.tarih, o.belge_tip, o.dr_tip, o.carino, coalesce(c.cari_kodu, '') cari_kodu,
  coalesce(c.cari_unvani, '') cari_unvani, c.grup_koduC, g.grup_adiC, u.kodu kullanici,
  concat_ws(' ', u.adi, u.soyadi)::varchar(200) kullanici_adi, o.kasano, o.bankano, 1 adet,
  CASE WHEN o.odendi AND NOT o.pesinat AND NOT o.iade THEN o.t ELSE 0 END pesin, 0 tahsil,
  CASE WHEN o.pesinat AND NOT o.iade THEN o.t ELSE 0 END pesinat, CASE WHEN o.veresiye AND NOT o.iade THEN o.t ELSE 0 END vadeli,
  CASE WHEN o.odendi AND NOT o.kart AND NOT o.iade THEN o.t ELSE 0 END nakit,
  CASE WHEN o.odendi AND o.kart AND NOT o.iade THEN o.t ELSE 0 END kkart, o.isk indirim, 0 yuvarla,
  CASE WHEN o.odendi AND NOT o.kart AND NOT o.iade THEN coalesce(o.alinan, o.t) ELSE 0 END alinan,
  CASE WHEN o.odendi AND NOT o.kart AND NOT o.iade AND o.alinan > o.t THEN o.alinan - o.t ELSE 0 END pustu,
  CASE WHEN o.odendi AND NOT o.kart AND o.iade THEN o.t ELSE 0 END nakit_iade,
  CASE WHEN o.odendi AND o.kart AND o.iade THEN o.t ELSE 0 END kkart_iade,
  CASE WHEN o.odendi AND NOT o.pesinat AND o.iade THEN o.t ELSE 0 END pesin_iade,
  CASE WHEN o.pesinat AND o.iade THEN o.t ELSE 0 END pesinat_iade, CASE WHEN o.veresiye AND o.iade THEN o.t ELSE 0 END vadeli_iade,
  0 tahsil_nakit, 0 tahsil_kkart, 0 kasa_tah, 0 kasa_odm
FROM ve_fis_hareket o
LEFT JOIN tb_cari c ON c.carino = o.carino LEFT JOIN tb_cari_grup g ON g.grup_koduC = c.grup_koduC
LEFT JOIN sistem.tb_kullanici u ON u.kullanicino = o.ekleyen
WHERE o.dr_tip = 10
UNION ALL
SELECT NULL, h.tipi, h.fisno, date_trunc('day', h.tarih), 0, 10, h.carino, coalesce(c.cari_kodu, ''), coalesce(c.cari_unvani, ''),
  c.grup_koduC, g.grup_adiC, u.kodu, concat_ws(' ', u.adi, u.soyadi)::varchar(200), h.kasano, h.bankano, 1, 0,
  CASE WHEN h.carino > 0 AND h.gc_tip <> 1 THEN h.tutar ELSE 0 END, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
  CASE WHEN h.carino > 0 AND h.gc_tip <> 1 AND h.kasano > 0 THEN h.tutar ELSE 0 END,
  CASE WHEN h.carino > 0 AND h.gc_tip <> 1 AND h.bankano > 0 THEN h.tutar ELSE 0 END,
  CASE WHEN coalesce(h.carino, 0) <= 0 AND h.gc_tip <> 1 THEN h.tutar ELSE 0 END, CASE WHEN h.gc_tip = 1 THEN h.tutar ELSE 0 END
FROM tb_hareket h
LEFT JOIN tb_cari c ON c.carino = h.carino LEFT JOIN tb_cari_grup g ON g.grup_koduC = c.grup_koduC
LEFT JOIN sistem.tb_kullanici u ON u.kullanicino = h.ekleyen;

-- ================================================================ rows the code needs to start
INSERT INTO sistem.tb_firma (firmano, kodu, adi) SELECT 1, 'RAVI', 'RAVI' WHERE NOT EXISTS (SELECT 1 FROM sistem.tb_firma);
INSERT INTO sistem.tb_doviz (dovizno, doviz_kodu, doviz_adi) SELECT 1, 'TL', 'TÜRK LİRASI' WHERE NOT EXISTS (SELECT 1 FROM sistem.tb_doviz);
-- the kernel's own user (P.RaviKullanici "petek"); no password, so it cannot log in through the API
INSERT INTO sistem.tb_kullanici (kullanicino, kodu, adi) SELECT 1, 'petek', 'petek' WHERE NOT EXISTS (SELECT 1 FROM sistem.tb_kullanici WHERE kodu = 'petek');
-- yazilim 1 = EYazilim.rvSql (0 = rvSqlEksper shows mesai_gun as bakiye); earsiv_var 1 = EH.Evet (e-documents as PDF)
INSERT INTO tb_parametre (guncel_doviz, aktif_depo, earsiv_var, e_firma, indirim_gir, isim_gir, yazilim)
  SELECT 1, 0, 1, 0, 0, 0, 1 WHERE NOT EXISTS (SELECT 1 FROM tb_parametre);
INSERT INTO tb_sonref (tablo, refno) SELECT 101, 0 WHERE NOT EXISTS (SELECT 1 FROM tb_sonref WHERE tablo = 101);
